/*
 * Declares a disposable unit of work that maps types to named databases, queries through
 * IQueryable, stages saves and removes, and offers Commit and Flush.
 */
using System;
using System.Linq;

namespace valvivex.Integra.Data
{
    public interface IUnitOfWork : IDisposable
    {
        void AppendDatabase<T>(string databaseName) where T : class;
        IQueryable<T> Query<T>() where T : class;
        void Save<T>(T item) where T : class;
        void Remove<T>(T item) where T : class;
        void Commit();
        void Flush();
    }
}
