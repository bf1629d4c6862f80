/*
 * Named point of sale attached to one warehouse. The constructor starts it active and records the
 * server's local creation time, formatted by the current culture, in Description.
 */
using chat.Models.Entities;
using FacturacionApi.Models.Entities.Location;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace FacturacionApi.Models.Entities.Invoices
{
    public class PointOfSale : BaseClass
    {
        public PointOfSale()
        { 
        }

        public PointOfSale(int wareHouseId, string name) {
            WareHouseId = wareHouseId;
            Name = name;
            Description = $"Added on {DateTime.Now}";
            IsActive = true;
        }
        public int WareHouseId { get; set; }        
        public WareHouse WareHouse { get; set; }
    }
}
