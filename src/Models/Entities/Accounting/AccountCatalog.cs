/*
 * Account catalog entry with an integer Code and Level. It belongs to one AccountingGroup through
 * the GroupId key and its Group navigation.
 */
using chat.Models.Entities;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace FacturacionApi.Models.Entities.Accounting
{
    public class AccountCatalog: BaseClass
    {
        public int Code { get; set; }
        public int GroupId { get; set; }
        public AccountingGroup Group { get; set; }
        public int Level { get; set; }

        public AccountCatalog()
        {
        }
    }
}
