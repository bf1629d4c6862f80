/*
 * Settable static labels for the invoice payment types.
 */
namespace FacturacionApi.Features.Common
{
    public static class InvoicePayType
    {
        public static string Cash { get; set; } = "Efectivo";
        public static string Credit { get; set; } = "Ctedito";
    }
}
