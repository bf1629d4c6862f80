/*
 * Query specification: a filter expression, plus the navigation properties to include when loading
 * T.
 */
using System.Linq.Expressions;

namespace FacturacionApi.Models.Entities.Specifications
{
    public interface ISpecifications<T>
    {
        Expression<Func<T, bool>> Criteria { get; }
        List<Expression<Func<T, object>>> Includes { get; }
    } 
}
