/*
 * Checks how DFDDAL opens an archive from the registry values and XML files Archivio writes, and
 * how it chooses between the current archive and the master per call. ConArchivio gives subclasses
 * a DAL already opened in its constructor and a Scalar over Db. ArchivioTests instead opens the
 * archive inside each test, so a test can break one input first. Every broken input must surface
 * as DFDDALException INTDFDDAL_02000, either with a message-prefix parameter or with none.
 */
using System;
using System.IO;
using DFDDB_core;
using Microsoft.Win32;
using valvivex.Integra.DAL.DFD.Exceptions;
using valvivex.Integra.Model.CustomTypes;
using Xunit;

namespace valvivex.Integra.DAL.DFD.Tests
{
    /// <summary>
    /// Base of the tests that work on an open archive.
    /// </summary>
    public abstract class ConArchivio : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the archive and its registry
        /// values exist when Apri is called.
        /// </summary>
        protected readonly Archivio _archivio = new Archivio();
        protected readonly DFDDAL _dal;

        protected ConArchivio()
        {
            _dal = _archivio.Apri();
        }

        public void Dispose()
        {
            _archivio.Dispose();
        }

        protected object Scalar(string sql, params object[] values)
        {
            return Archivio.Scalar(_archivio.Db, sql, values);
        }
    }

    public class ArchivioTests : IDisposable
    {
        private readonly Archivio _archivio = new Archivio();

        public void Dispose()
        {
            _archivio.Dispose();
        }

        [Fact]
        public void OpensTheArchiveTheRegistryNames()
        {
            _archivio.Apri();

            // After opening, Utils.oGB is the same object as Global.GB, and the checks below trace
            // each value back to the archive, titolare.xml, fpf_titolare and parametri.xml.
            Assert.Same(Global.GB, Utils.oGB);
            Assert.Equal(_archivio.Db, Utils.oGB.MyDB.DataSource);
            Assert.Equal(Archivio.CfTitolare, Utils.oGB.obj_Titolare.Codice_Fiscale_Titolare);
            Assert.Equal("OK", Utils.oGB.UtenteLoggato.rc);
            Assert.Equal("TITOLARE", Utils.oGB.MyDB.Titolare.titolare_archivio);
            Assert.Equal("N", Global.obj_Parametri.Rete);
        }

        [Theory]
        [InlineData("connessione", "Impossibile aprire il file")]
        [InlineData("database", "Impossibile aprire il database")]
        [InlineData("titolare", "Impossibile determinare il titolare del database")]
        [InlineData("titolare.xml", "Impossibile aprire il file")]
        [InlineData("utente", null)]
        [InlineData("rete", null)]
        public void FailsWithTheArchiveErrorCode(string guasto, string parametro)
        {
            // Exactly one input is broken before opening. "connessione" and "titolare.xml" remove
            // files, "database" removes archivio.db, and "titolare" empties fpf_titolare. "rete"
            // sets db_rete and the remaining case clears utenteLoggato.
            if (guasto == "connessione")
                File.Delete(Path.Combine(_archivio.Dir, "connessione.xml"));
            else if (guasto == "titolare.xml")
                File.Delete(Path.Combine(_archivio.Dir, guasto));
            else if (guasto == "database")
                File.Delete(_archivio.Db);
            else if (guasto == "titolare")
                Archivio.Sql(_archivio.Db, "DELETE FROM fpf_titolare");
            else if (guasto == "rete")
                Registry.SetValue(Archivio.Config, "db_rete", "ARCHIVIO_RETE");
            else
                Registry.SetValue(Archivio.Config, "utenteLoggato", "");

            DFDDALException ex = Assert.Throws<DFDDALException>(() => _archivio.Apri());

            Assert.Equal(DFDDALException.ExceptionCode.INTDFDDAL_02000, (DFDDALException.ExceptionCode)ex.Code);
            // A null parametro, for the "utente" and "rete" cases, means the exception carries no
            // parameters at all.
            if (parametro == null)
                Assert.Empty(ex.Parameters);
            else
                Assert.StartsWith(parametro, ex.Parameters[0]);
        }

        [Fact]
        public void PicksTheCurrentOrTheMasterArchivePerCall()
        {
            DFDDAL dal = _archivio.Apri();
            Guid g = Guid.NewGuid();
            // The patient exists only in Master, with id_assistito equal to its rowguid.
            Archivio.Sql(_archivio.Master, "INSERT INTO fpf_pazienti (rowguid, id_assistito, codice_fiscale, cognome, nome, sesso) "
                + "VALUES (@p0, @p0, 'MSTSLA80A41H501U', 'Master', 'Sola', 'F')", g);

            // Without an archive type the call reads Db, where the row is absent.
            Assert.Null(dal.GetPaziente(g.ToString()));
            Assert.Equal("Master", dal.GetPaziente(g.ToString(), TipoArchivioClinico.Unified).Cognome);
            // The Unified call leaves the global database on Db, and the next default call still
            // misses the row.
            Assert.Equal(_archivio.Db, Utils.oGB.MyDB.DataSource);
            Assert.Null(dal.GetPaziente(g.ToString()));
            dal.Close();
            // A Unified read still works after Close.
            Assert.Equal("Master", dal.GetPaziente(g.ToString(), TipoArchivioClinico.Unified).Cognome);
        }

        [Fact]
        public void RefusesANetworkMasterArchiveOnEveryUnifiedCall()
        {
            DFDDAL dal = _archivio.Apri();
            // master_rete is set only after opening, so the DAL must read it on each Unified call
            // rather than at open time.
            Registry.SetValue(Archivio.Config + @"\TITOLARE", "master_rete", "ARCHIVIO_RETE");

            // Two rounds check the refusal is repeated, not a one-off, and the global database
            // afterwards still points at Db.
            for (int i = 0; i < 2; i++)
                Assert.Contains("ARCHIVIO_RETE", Assert.Throws<InvalidOperationException>(() => dal.GetPaziente(Guid.NewGuid().ToString(), TipoArchivioClinico.Unified)).Message);
            Assert.Equal(_archivio.Db, Utils.oGB.MyDB.DataSource);
        }
    }
}
