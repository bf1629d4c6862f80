/*
 * A proforma with its id and name and the list of its lines.
 */
using FacturacionApi.Features.Invoices.DTOS;

namespace FacturacionApi.Features.Invoices
{
    public class ProformRequest
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public List<ProformLine> ProformLine { get; set; }
    }
}
