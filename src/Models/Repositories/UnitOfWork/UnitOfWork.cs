/*
 * Hands out one repository per entity type over a single context, saves all their changes in one
 * call, and can open and roll back a database transaction on that context.
 */
using chat.Data;
using chat.Models.Entities;
using chat.Models.Repositories;
using Microsoft.EntityFrameworkCore.Storage;

namespace FacturacionApi.Models.Repositories.UnitOfWork
{
    /// <summary>
    /// One FacturacionDbContext shared by every repository it hands out, so Complete saves them all.
    /// </summary>
    public class UnitOfWork : IUnitOfWork
    {
        private readonly FacturacionDbContext _context;
        /// <summary>
        /// Cache keyed by entity type, so asking twice for the same type returns the same
        /// repository instance.
        /// </summary>
        private readonly Dictionary<Type, object> _repositories = new Dictionary<Type, object>();
        private IDbContextTransaction _transaction;

        public UnitOfWork(FacturacionDbContext context)
        {
            _context = context;
        }

        public IGenericRepository<TEntity> Repository<TEntity>() where TEntity : BaseClass
        {
            if (!_repositories.TryGetValue(typeof(TEntity), out var repository))
            {
                repository = new GenericRepository.GenericRepository<TEntity>(_context);
                _repositories.Add(typeof(TEntity), repository);
            }
            return (IGenericRepository<TEntity>)repository;
        }

        /// <summary>
        /// Returns the number of rows SaveChangesAsync wrote.
        /// </summary>
        public async Task<int> Complete()
        {
            return await _context.SaveChangesAsync();
        }

        public void BeginTransaction()
        {
            // The transaction is kept in the field so Rollback can find it.
            _transaction = _context.Database.BeginTransaction();
        }

        /// <summary>
        /// Rolls back the open transaction, if any.
        /// </summary>
        public void Rollback()
        {
            // The null checks make Rollback do nothing when no transaction is open. Clearing the
            // field lets a later BeginTransaction start fresh.
            _transaction?.Rollback();
            _transaction?.Dispose();
            _transaction = null;
        }

        public void Dispose()
        {
            // Disposes the shared context, so every repository from this instance is unusable
            // afterwards.
            _context.Dispose();
        }
    }
}
