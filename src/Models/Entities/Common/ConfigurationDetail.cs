/*
 * Single configuration item that belongs to one Configuration through ConfigurationId. Values per
 * warehouse are held separately in ConfigurationDetailWarehouse.
 */
using chat.Models.Entities;
using System.ComponentModel.DataAnnotations.Schema;

namespace FacturacionApi.Models.Entities.Common
{
    public class ConfigurationDetail : BaseClass
    {
        
        public int ConfigurationId { get; set; }
        public Configuration Configuration { get; set; }
        public ConfigurationDetail()
        {

        }
    }
}
