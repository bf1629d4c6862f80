/*
 * Carries a flat invoice result: issuer details, authorization fields, customer data, amounts and
 * status flags, with no invoice lines and no logic. It mirrors InvoiceResponseDTO, except that
 * this type has no line list and adds IsReprint and isAEtiqueta.
 */
using System;

namespace FacturacionApi.Features.Invoices
{
    public class InvoiceResponse
    {
        public string EmpresaNombre {  get; set; }
        public string EmpresaNombreComercial {  get; set; }
        public string EmpresaCorreo {  get; set; }
        public string EmpresaTelefono {  get; set; }
        public string EmpresaDireccion {  get; set; }
        public DateTime FechaEmision {  get; set; }
        public string TerminoPago {  get; set; }
        public string FacturaNumero {  get; set; }
        public string FacturaCAI {  get; set; }
        /// <summary>
        /// The authorization dates and range bounds are strings, so this type keeps whatever text
        /// is assigned and does no date formatting or checking.
        /// </summary>
        public string FechaInicialCAI {  get; set; }
        public string FechaLimiteCAI {  get; set; }
        public string RangoAutorizadoInicial {  get; set; }
        public string RangoAutorizadoFinal {  get; set; }
        public string NombreCliente {  get; set; }
        public string RTN {  get; set; }
        public string DireccionCliente {  get; set; }
        public string RTNCliente {  get; set; }
        public decimal ImporteExento {  get; set; }
        public decimal ImporteExonerado {  get; set; }
        public decimal ImporteISV15 {  get; set; }
        public decimal ImporteISV18 {  get; set; }
        public decimal SubTotal {  get; set; }
        public decimal ImpuestoISV15 {  get; set; }
        public decimal ImpuestoISV18 {  get; set; }
        public decimal TotalPago {  get; set; }
        public decimal Discount {  get; set; }
        public decimal TotalSale { get; set; }
        public string CantidadEnLetras {  get; set; }
        public bool isActive {  get; set; }
        public bool IsReprint { get; set; }
        /// <summary>
        /// This name is spelled differently from isSarLegalCorrelative in InvoiceResponseDTO, so
        /// copying by property name would not carry this flag between the two types.
        /// </summary>
        public bool isLegalSarCorrelative {  get; set; }
        public bool isAEtiqueta { get; set; }
    }
}
