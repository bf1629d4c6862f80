/*
 * An address inside a warehouse, tied to it through WareHouseId and the WareHouse navigation.
 */
using chat.Models.Entities;
using System.ComponentModel.DataAnnotations.Schema;

namespace FacturacionApi.Models.Entities.Location
{
    public class Localization : BaseClass
    {
        public Localization()
        {

        }
        public Localization(string address,int wareHouseId)
        {
            Address = address;
            WareHouseId = wareHouseId;
            // Every location built here is named Default, so Name alone cannot tell locations
            // apart.
            Name = "Default";
            Description = $"Added on {DateTime.Now}";
            IsActive = true;
        }
        public string Address { get; set; }

        public int WareHouseId { get; set; }
        public WareHouse WareHouse { get; set; }
    }
}
