/*
 * Accounting movement that records a Total against one AccountCatalog entry for one WareHouse. The
 * parameterized constructor builds system-generated entries. It sets Description to "Automatic"
 * and stamps each entry with the current time converted into the Central America Standard Time
 * zone.
 */
using chat.Models.Entities;
using FacturacionApi.Models.Entities.Location;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace FacturacionApi.Models.Entities.Accounting
{
    public class AccountTransaccion : BaseClass
    {
        

        public AccountTransaccion()
        {
            
        }

        public AccountTransaccion(int accountCatalogId, int wareHouseId,int type, decimal total, string name) {
            AccountCatalogId = accountCatalogId;
            WareHouseId = wareHouseId;
            Type = type;
            Total = total;
            Name = name;
            Description = "Automatic";

            // FindSystemTimeZoneById throws TimeZoneNotFoundException when the host has no zone
            // with this id. In that case the constructor fails instead of falling back to
            // server-local time.
            TimeZoneInfo tzi = TimeZoneInfo.FindSystemTimeZoneById("Central America Standard Time");            
            // DateTime.Now is converted from the server's local zone into that zone, so the stored
            // value does not depend on where the server runs.
            TransaccionDate = TimeZoneInfo.ConvertTime(DateTime.Now, tzi);
        }
        public int AccountCatalogId { get; set; }
        public AccountCatalog AccountCatalog { get; set; }
        public int WareHouseId { get; set; }
        public WareHouse WareHouse { get; set; }
        public int Type { get; set; }
        public decimal Total { get; set; }
        public DateTime TransaccionDate { get; set; }
    }
}
