/*
 * Configuration heading that groups a read-only list of ConfigurationDetail entries, each linked
 * back through its ConfigurationId.
 */
using chat.Models.Entities;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace FacturacionApi.Models.Entities.Common
{
    public class Configuration :BaseClass
    {
        public IReadOnlyList<ConfigurationDetail> ConfigurationDetails { get; set; }
        public Configuration()
        {

        }
    }
}
