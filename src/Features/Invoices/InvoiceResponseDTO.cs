/*
 * Carries an invoice result with the same header, customer, amount and flag fields as
 * InvoiceResponse, plus a list of invoice lines; it has no IsReprint or isAEtiqueta.
 */
using System;
using System.Collections.Generic;
using static System.Net.Mime.MediaTypeNames;

namespace FacturacionApi.Features.Invoices
{
    public class InvoiceResponseDTO
    {
        public string EmpresaNombre { get; set; }
        public string EmpresaNombreComercial { get; set; }
        public string EmpresaCorreo { get; set; }
        public string EmpresaTelefono { get; set; }
        public string EmpresaDireccion { get; set; }
        /// <summary>
        /// An unset FechaEmision stays DateTime.MinValue, because DateTime is a value type and
        /// nothing here assigns it.
        /// </summary>
        public DateTime FechaEmision { get; set; }
        public string TerminoPago { get; set; }
        public string FacturaNumero { get; set; }
        public string FacturaCAI { get; set; }
        public string FechaInicialCAI { get; set; }
        public string FechaLimiteCAI { get; set; }
        public string RangoAutorizadoInicial { get; set; }
        public string RangoAutorizadoFinal { get; set; }
        public string NombreCliente { get; set; }
        public string RTN { get; set; }
        public string DireccionCliente { get; set; }
        public string RTNCliente { get; set; }
        /// <summary>
        /// The list is null until assigned, because nothing in this class creates it, so code that
        /// adds or iterates lines must set it first.
        /// </summary>
        public List<InvoiceLineResponseDTO> LineasFactura { get; set; }
        public decimal ImporteExento { get; set; }
        public decimal ImporteExonerado { get; set; }
        public decimal ImporteISV15 { get; set; }
        public decimal ImporteISV18 { get; set; }
        public decimal SubTotal { get; set; }
        public decimal ImpuestoISV15 { get; set; }
        public decimal ImpuestoISV18 { get; set; }
        /// <summary>
        /// All amounts are decimal and default to zero, and no total is computed here, so how
        /// SubTotal, the tax fields and TotalPago relate depends on the code that sets them.
        /// </summary>
        public decimal TotalPago { get; set; }
        public decimal Discount { get; set; }
        public decimal TotalSale { get; set; }
        public string CantidadEnLetras { get; set; }
        public bool isActive { get; set; }
        public bool isSarLegalCorrelative { get; set; }
    }
}
