/*
 * Contract handed out by the DI container and by UnitOfWork.Repository. Only Update writes to the
 * database; the other changes wait for a save.
 */
using FacturacionApi.Models.Entities.Specifications;

namespace chat.Models.Repositories
{
    public interface IGenericRepository<T> where T : class
    {
        Task<T> GetByIdAsync(int id);
        Task<IReadOnlyList<T>> GetAllAsync();
        Task<T> GetByIdWithSpec(ISpecifications<T> spec);
        Task<IReadOnlyList<T>> GetAllWithSpec(ISpecifications<T> spec);
        void AddEntity(T entity);
        void UpdateEntity(T entity);

        /// <summary>
        /// Marks the entity modified and saves at once.
        /// </summary>
        Task<T> Update(T entity);
    }
}
