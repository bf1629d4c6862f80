/*
 * Lifecycle states of an invoice, each carrying an EnumMember text value.
 */
using FacturacionApi.Models.Entities.Users;
using System.Runtime.Serialization;

namespace FacturacionApi.Models.Entities.Invoices
{
    public enum InvoiceStatus
    {
        [EnumMember(Value = "Created")]
        Created,
        [EnumMember(Value = "Paid")]
        Paid,
        /// <summary>
        /// Anulada carries the text "Cancel", so serializers that honor EnumMember emit a value
        /// unlike its member name.
        /// </summary>
        [EnumMember(Value = "Cancel")]
        Anulada
    }
}
