/*
 * Tax type that InvoiceLine refers to through TaxTypesId. It carries a decimal Rate alongside the
 * name fields inherited from BaseClass.
 */
using chat.Models.Entities;
using FacturacionApi.Models.Entities.Location;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace FacturacionApi.Models.Entities.Invoices
{
    public class TaxTypes : BaseClass
    {
        public decimal Rate { get; set; }

        public TaxTypes()
        {
                
        }
    }
}
