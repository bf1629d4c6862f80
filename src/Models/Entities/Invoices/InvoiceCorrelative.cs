/*
 * Authorized SAR numbering range for one warehouse. It holds the first and last numbers as
 * integers and as their complete strings, the valid date window, the CAI, and the establishment,
 * emission point and document type codes. The constructor copies the range from a CorrelativeDTO
 * and sets ActualCorrelative to track the last number used.
 */
using chat.Models.Entities;
using FacturacionApi.Features.SarCorrelative;
using FacturacionApi.Models.Entities.Location;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace FacturacionApi.Models.Entities.Invoices
{
    public class InvoiceCorrelative : BaseClass
    {
        public InvoiceCorrelative()
        {

        }

        public InvoiceCorrelative(CorrelativeDTO correlative, int wareHouse,
                                  String establecimiento, string puntoEmision,
                                  string documentType, string name)
        {

            // InitialCorrelative and FinalCorrelative bound the range, so a 1 to 500 range allows
            // 500 numbers.
            InitialCorrelative = correlative.InitialCorrelative;
            FinalCorrelative = correlative.FinalCorrelative;
            InitialDate = correlative.InitialDate;
            FinalDate = correlative.FinalDate;
            // ActualCorrelative is the last number used: it starts one below the range, so the
            // first invoice takes InitialCorrelative.
            ActualCorrelative = correlative.InitialCorrelative - 1;
            // These string forms come straight from the DTO and are not checked against the
            // integer bounds.
            completeInitialCorrelative = correlative.completeInitialCorrelative;
            completeFinalCorrelative = correlative.completeFinalCorrelative;
            PuntoEmision = puntoEmision;
            Establecimiento = establecimiento;
            TipoDocumento = documentType;
            CAI = correlative.CAI;
            WareHouseId = wareHouse;
            // A null or empty name falls back to "Default".
            Name = (String.IsNullOrEmpty(name))?"Default": name;
            IsActive = true;
            // Records the server's local creation time, formatted by the current culture.
            Description = $"Correlative Added on {DateTime.Now}";
            // Every range built by this constructor is flagged as SAR legal. Invoice receives its
            // own flag separately through its constructor.
            isSarLegalCorrelative = true;
        }

        public int InitialCorrelative { get; set; }
        public int FinalCorrelative { get; set; }
        public DateTime InitialDate { get; set; }
        public DateTime FinalDate { get; set; }
        public int ActualCorrelative { get; set; }
        public string completeInitialCorrelative { get; set; }
        public string completeFinalCorrelative { get; set; }
        public string PuntoEmision { get; set; }
        public string Establecimiento { get; set; }
        public string TipoDocumento { get; set; }
        public string CAI { get; set; }
        public int WareHouseId { get; set; }
        public WareHouse WareHouse { get; set; }
        public bool isSarLegalCorrelative { get; set; }

    }
}
