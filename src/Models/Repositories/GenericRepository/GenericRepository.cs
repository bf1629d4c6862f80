/*
 * Gives every entity type the same reads and writes over the FacturacionDbContext it receives:
 * lookups by key or by specification, plus add and update. These only stage changes, except
 * Update, which also saves.
 */
using chat.Data;
using chat.Models.Entities;
using chat.Models.Repositories;
using FacturacionApi.Models.Entities.Specifications;
using Microsoft.EntityFrameworkCore;

namespace FacturacionApi.Models.Repositories.GenericRepository
{
    public class GenericRepository<T> : IGenericRepository<T> where T : BaseClass
    {
        private readonly FacturacionDbContext _context;

        public GenericRepository(FacturacionDbContext context)
        {
            _context = context;
        }

        /// <summary>
        /// FindAsync returns an already tracked instance without querying when the context holds
        /// one, and null when no row has that key.
        /// </summary>
        public async Task<T> GetByIdAsync(int id)
        {
            return await _context.Set<T>().FindAsync(id);
        }

        public async Task<IReadOnlyList<T>> GetAllAsync()
        {
            return await _context.Set<T>().ToListAsync();
        }

        /// <summary>
        /// Any criteria works here, not just an id; the first match, or null, is returned.
        /// </summary>
        public async Task<T> GetByIdWithSpec(ISpecifications<T> spec)
        {
            return await ApplySpecification(spec).FirstOrDefaultAsync();
        }

        public async Task<IReadOnlyList<T>> GetAllWithSpec(ISpecifications<T> spec)
        {
            return await ApplySpecification(spec).ToListAsync();
        }

        /// <summary>
        /// Only tracks the entity. Nothing is written until SaveChangesAsync runs, through
        /// UnitOfWork.Complete or Update.
        /// </summary>
        public void AddEntity(T entity)
        {
            _context.Set<T>().Add(entity);
        }

        public void UpdateEntity(T entity)
        {
            // Attach fails when another instance with the same key is already tracked. Marking the
            // entry Modified then writes every column, not just the changed ones.
            _context.Set<T>().Attach(entity);
            _context.Entry(entity).State = EntityState.Modified;
        }

        public async Task<T> Update(T entity)
        {
            UpdateEntity(entity);
            // Saves everything pending in the shared context, not only this entity.
            await _context.SaveChangesAsync();
            return entity;
        }

        private IQueryable<T> ApplySpecification(ISpecifications<T> spec)
        {
            return SpecificationsEvaluator<T>.GetQuery(_context.Set<T>().AsQueryable(), spec);
        }
    }
}
