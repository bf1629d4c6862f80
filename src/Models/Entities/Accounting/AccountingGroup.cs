/*
 * Accounting group that owns a read-only list of the AccountCatalog entries whose Group points
 * back to it.
 */
using chat.Models.Entities;
using System.Collections.Generic;

namespace FacturacionApi.Models.Entities.Accounting
{
    public class AccountingGroup : BaseClass
    {
        public IReadOnlyList<AccountCatalog> AccountCatalogs { get; set; }

        public AccountingGroup()
        {            
        }
    }
}
