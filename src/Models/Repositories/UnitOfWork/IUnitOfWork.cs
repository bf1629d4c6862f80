/*
 * Unit of work that hands out a generic repository for each BaseClass entity type, with Complete
 * returning an int and explicit transaction begin and rollback.
 */
using chat.Models.Entities;
using chat.Models.Repositories;
using FacturacionApi.Models.Entities;

namespace FacturacionApi.Models.Repositories.UnitOfWork
{
    public interface IUnitOfWork : IDisposable
    {
        IGenericRepository<TEntity> Repository<TEntity>() where TEntity : BaseClass;
        Task<int> Complete();

        void BeginTransaction();
        void Rollback();
    }
}
