/*
 * Loads products together with their Category; the parameterless form passes no filter expression,
 * and the id form matches one product regardless of IsActive.
 */
using Microsoft.EntityFrameworkCore;
using FacturacionApi.Models.Entities;
using FacturacionApi.Models.Entities.Specifications;

namespace FacturacionApi.Models.Entities.Specifications.Relations
{
    public class ProductWithCategorySpecification : BaseSpecifications<Products>
    {
        public ProductWithCategorySpecification()
        {
            AddInclude(p => p.Category);
        }

        public ProductWithCategorySpecification(int id) : base(x => x.Id == id) 
        {
            AddInclude(p => p.Category);
        }
    }
}
