/*
 * Carries a query for GenericRepository: an optional filter in Criteria and the navigation paths
 * in Includes, which subclasses add through AddInclude.
 */
using System.Linq.Expressions;

namespace FacturacionApi.Models.Entities.Specifications
{
    public class BaseSpecifications<T> : ISpecifications<T>
    {
        /// <summary>
        /// Without criteria, Criteria stays null.
        /// </summary>
        public BaseSpecifications()
        {
        }

        public BaseSpecifications(Expression<Func<T, bool>> criteria)
        {
            Criteria = criteria;
        }

        public Expression<Func<T, bool>> Criteria { get; }

        public List<Expression<Func<T, object>>> Includes { get; } = new List<Expression<Func<T, object>>>();

        protected void AddInclude(Expression<Func<T, object>> includeExpression)
        {
            Includes.Add(includeExpression);
        }
    }
}
