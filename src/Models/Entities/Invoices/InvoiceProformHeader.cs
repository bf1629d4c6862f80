/*
 * Proforma header for one warehouse. It is stamped with the creation time and holds its lines in
 * ProformLine.
 */
using chat.Models.Entities;
using FacturacionApi.Models.Entities.Location;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace FacturacionApi.Models.Entities.Invoices
{
    public class InvoiceProformHeader : BaseClass
    {


        public InvoiceProformHeader()
        {
            
        }

        public InvoiceProformHeader(int wareHouseId, string name) {
            WareHouseId = wareHouseId;
            
            Name = name;
            Description = name;
            IsActive = true;
            // DateTime.Now is the server's local time, with no time-zone conversion, unlike the
            // date handling in Invoice.
            TransaccionDate = DateTime.Now;
        }
        public int WareHouseId { get; set; }
        public DateTime TransaccionDate { get; set; }
        public IReadOnlyList<InvoiceProformLine> ProformLine { get; set; }


    }
}
