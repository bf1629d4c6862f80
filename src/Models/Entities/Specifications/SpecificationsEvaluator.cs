/*
 * Turns a specification into a query: applies its Criteria as a Where filter when present, then
 * chains an EF Core Include for each registered include.
 */
using chat.Models.Entities;
using Microsoft.EntityFrameworkCore;
namespace FacturacionApi.Models.Entities.Specifications
{
    public class SpecificationsEvaluator<T> where T : BaseClass
    {
        public static IQueryable<T> GetQuery(IQueryable<T> inputQuery, ISpecifications<T>
spec)
        {
            // With a null Criteria no filter is applied, so every row of the input query passes
            // through.
            if (spec.Criteria != null)
            {
                inputQuery = inputQuery.Where(spec.Criteria);
            }

            //Includes incorporados a la query generica
            inputQuery = spec.Includes
            .Aggregate(inputQuery, (current, include) => current.Include(include));

            // The query is only composed here; it runs when the caller enumerates it.
            return inputQuery;
        }
    }
}
