/*
 * Plain data holder for a category's name and description, plus a user identifier string, all as
 * settable properties.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace FacturacionApi.Features.Product
{
    public class CategoryDTO
    {
        public string name { get; set; }
        public string description { get; set; }
        public string userIdentifiquer { get; set; }
    }
}
