/*
 * Joins a ConfigurationDetail to a WareHouse and stores that warehouse's setting as a string
 * Value. This lets one configuration item take a different value in each warehouse.
 */
using chat.Models.Entities;
using FacturacionApi.Models.Entities.Location;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace FacturacionApi.Models.Entities.Common
{
    public class ConfigurationDetailWarehouse:BaseClass
    {
        public int WareHouseId { get; set; }
        public WareHouse WareHouse { get; set; }
        public int ConfigurationDetailId { get; set; }
        public ConfigurationDetail ConfigurationDetail { get; set; }

        /// <summary>
        /// The value is kept as text whatever the setting's meaning, so any conversion is left to
        /// the code that reads it.
        /// </summary>
        public string Value { get; set; }
        public ConfigurationDetailWarehouse()
        {

        }
    }
}
