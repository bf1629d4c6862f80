/*
 * Rule checks for inventory operations; a Response with an empty Message means the check passed.
 */
using FacturacionApi.Features.Common;
using FacturacionApi.Features.Invoices;
using FacturacionApi.Models.Entities.Users;

namespace FacturacionApi.Features.Inventories
{
    public class InventoryDomain
    {
        public bool VerifyTransaccion() { return true; }

        public Response VerifyUser(UserPermisionDetail permision)
        {
            // An EnterpriseId of 0 means the user has no enterprise configured; permision must not
            // be null because it is read directly.
            if (permision.EnterpriseId == 0)
            {
                return new Response { Message = "No tiene una empresa configurada" };
            }
            return new Response { Message = string.Empty };
        }
    }
}
