namespace FacturacionApi.Features.Common
{
    /// <summary>
    /// Payment method labels. Cash has the same text, "Efectivo", as InvoicePayType.Cash.
    /// </summary>
    public static class PayMethod
    {
        /// <summary>
        /// Efectivo
        /// </summary>
        public static string Cash = "Efectivo";

        /// <summary>
        /// Credito
        /// </summary>
        public static string Credit = "Credito";

        /// <summary>
        /// Contado
        /// </summary>
        public static string Contado = "Contado";
    }
}
