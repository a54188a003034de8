/*
 * Exercises DALUnitOfWork against a fresh SQLite file for each test instance. The constructor
 * creates table t through the unit of work itself, and Dispose disposes the unit of work and
 * deletes the file. Insert and P send rows and positional parameters through the unit of work,
 * while CommittedRows reads over a separate connection. Comparing the two shows what a pending
 * transaction holds back and what a commit, a rollback or Dispose makes visible. Further tests pin
 * DALException codes and Italian messages, and check the per-thread Current instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Mono.Data.Sqlite;
using valvivex.Integra.DAL;
using valvivex.Integra.DAL.Exceptions;
using Xunit;

namespace valvivex.Integra.Tests
{
    public class DALUnitOfWorkTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own database file and
        /// unit of work.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        private readonly string _cs;
        private readonly DALUnitOfWork _uow = new DALUnitOfWork(new ConnectionPool<SqliteConnection>());

        public DALUnitOfWorkTests()
        {
            _cs = "Data Source=" + _file;
            int rows;
            // The out overload reports the affected rows. The table is created outside any
            // transaction, so it is committed before the test body starts.
            _uow.ExecuteNonQuery("CREATE TABLE t (id INTEGER, name TEXT)", _cs, null, out rows);
        }

        public void Dispose()
        {
            _uow.Dispose();
            File.Delete(_file);
        }

        private static IList<IDbDataParameter> P(params object[] values)
        {
            // Names follow position: P(2, "n2") yields @p0 = 2 and @p1 = "n2", which match the
            // placeholders in the SQL.
            return values.Select((v, i) => (IDbDataParameter)new SqliteParameter("@p" + i, v)).ToList();
        }

        private void Insert(int id)
        {
            _uow.ExecuteNonQuery("INSERT INTO t VALUES (@p0, @p1)", _cs, P(id, "n" + id));
        }

        // Rows another connection sees, i.e. committed ones.
        private long CommittedRows()
        {
            using (SqliteConnection connection = new SqliteConnection(_cs))
            using (SqliteCommand command = new SqliteCommand("SELECT COUNT(*) FROM t", connection))
            {
                connection.Open();
                return (long)command.ExecuteScalar();
            }
        }

        [Fact]
        public void RunsParameterisedSqlInOneLazyTransaction()
        {
            _uow.BeginTransaction();
            Insert(1);
            IDbTransaction transaction = _uow.GetTransaction();
            // The trailing number is the expected affected-row count; a mismatch raises
            // INTDAL_02020, as the row-count test shows.
            _uow.ExecuteNonQuery("INSERT INTO t VALUES (@p0, @p1)", _cs, P(2, "n2"), 1);
            _uow.ExecuteNonQuery("UPDATE t SET name = upper(name)", _cs, null, 2);
            // The first statement after BeginTransaction creates the transaction and later
            // statements reuse it, so the same object comes back.
            Assert.Same(transaction, _uow.GetTransaction());
            // Nothing is committed yet, but the reads below on the unit of work already see both
            // rows and the update through the open transaction.
            Assert.Equal(0, CommittedRows());
            Assert.Equal("N2", _uow.ExecuteScalar("SELECT name FROM t WHERE id = @p0", _cs, P(2)));
            using (IDataReader reader = _uow.ExecuteReader("SELECT id FROM t ORDER BY id", _cs, null))
            {
                Assert.True(reader.Read());
                Assert.Equal(1L, reader.GetInt64(0));
            }

            _uow.Commit();
            Assert.Null(_uow.GetTransaction());
            Assert.Equal(2, CommittedRows());

            _uow.BeginTransaction();
            Insert(3);
            // Disposing with a pending transaction commits it, so the third row becomes visible to
            // the other connection.
            _uow.Dispose();
            Assert.Equal(3, CommittedRows());
        }

        [Fact]
        public void EmptyCommandTextThrows02000AndKeepsTheTransaction()
        {
            _uow.BeginTransaction();
            Insert(1);
            // The empty command fails before reaching the database, so the open transaction
            // survives and the commit below still keeps row 1.
            DALException ex = Assert.Throws<DALException>(() => _uow.ExecuteScalar("", _cs, null));
            Assert.Equal(DALException.ExceptionCode.INTDAL_02000, ex.Code);
            Assert.Equal("Errore nella procedura di elaborazione dati.", ex.Message);
            _uow.Commit();
            Assert.Equal(1, CommittedRows());
        }

        [Fact]
        public void DatabaseErrorRollsBackAndThrows02010()
        {
            _uow.BeginTransaction();
            Insert(1);
            DALException ex = Assert.Throws<DALException>(() => _uow.ExecuteNonQuery("INSERT INTO missing VALUES (1)", _cs, null));
            Assert.Equal(DALException.ExceptionCode.INTDAL_02010, ex.Code);
            Assert.StartsWith("Errore nella impostazione della query di elaborazione dati. (", ex.Message);
            Assert.Contains("missing", ex.Message);
            // The database error rolls back and clears the transaction. The next Insert then runs
            // without one and is committed at once, giving a count of 1.
            Assert.Null(_uow.GetTransaction());
            Assert.Equal(0, CommittedRows());
            Insert(2);
            Assert.Equal(1, CommittedRows());
        }

        [Theory]
        [InlineData("UPDATE t SET name = 'x'", 3, "Nessun dato in output. (1; 3)")]
        [InlineData("DELETE FROM t WHERE id = 99", 0, "Nessun dato in output. (0; >0)")]
        public void WrongRowCountRollsBackAndThrows02020(string sql, int numberOfRows, string message)
        {
            Insert(1);
            Insert(2);
            _uow.BeginTransaction();
            // Rows 1 and 2 were committed before BeginTransaction, and this delete leaves only row
            // 2 inside the transaction. The UPDATE case then touches 1 row against 3 expected,
            // giving "(1; 3)". The DELETE case touches 0 rows with 0 passed, which is reported as
            // expecting ">0", giving "(0; >0)".
            _uow.ExecuteNonQuery("DELETE FROM t WHERE id = @p0", _cs, P(1));
            DALException ex = Assert.Throws<DALException>(() => _uow.ExecuteNonQuery(sql, _cs, null, numberOfRows));
            Assert.Equal(DALException.ExceptionCode.INTDAL_02020, ex.Code);
            Assert.Equal(message, ex.Message);
            // Commit after the rollback does not throw, and both committed rows remain, so the
            // delete of row 1 was undone.
            _uow.Commit();
            Assert.Equal(2, CommittedRows());
        }

        [Fact]
        public void CurrentIsNotSharedAcrossThreads()
        {
            IDALUnitOfWork other = null;
            Thread thread = new Thread(() => other = DALUnitOfWork.Current);
            thread.Start();
            thread.Join();
            // On one thread Current and CommandExecute are the same instance; another thread gets
            // an instance of its own.
            Assert.Same(DALUnitOfWork.Current, DALUnitOfWork.CommandExecute);
            Assert.NotSame(DALUnitOfWork.Current, other);
        }

        [Theory]
        [InlineData(DALException.ExceptionCode.INTDAL_02390, "nell'elemento menu del referto M1 è stato riportato un system name non valido: X.")]
        [InlineData(DALException.ExceptionCode.NullParameter, "NullParameter (M1; X)")]
        public void MessageFillsPlaceholdersOrFallsBackToTheCodeName(DALException.ExceptionCode code, string message)
        {
            // A code with a message template has its placeholders filled by the arguments in
            // order. Other codes fall back to the code name followed by the arguments joined with
            // "; ".
            Assert.Equal(message, new DALException(code, "M1", "X").Message);
        }
    }
}
