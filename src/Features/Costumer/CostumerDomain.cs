/*
 * Holds the validation rules for customer operations. Each rule returns a Response whose empty
 * Message means the check passed.
 */
using FacturacionApi.Models.Entities.Users;
using FacturacionApi.Features.Costumer;
using FacturacionApi.Features.Common;

namespace FacturacionApi.Features.Costumer
{
    public class CostumerDomain
    {
        /// <summary>
        /// Checks run in order and the first failure wins: a null detail, then a zero EnterpriseId.
        /// The service also runs this check before editing and listing, not only before inserting.
        /// </summary>
        public Response VerifyInsertCostumer(UserPermisionDetail user)
        {
            if(user == null)
            {
                return new Response { Message = "No se encuentra configuracion del usuario" };
            }
            if (user.EnterpriseId == 0)
            {
                return new Response { Message = "El usuario no tiene una Empresa asignada" };
            }
            return new Response {Message= string.Empty };
        }

        public Response VerifyCostumerPropierties(CostumerRequestDTO costumer)
        {
            if(costumer == null)
            {
                return  new Response { Message = "Debe especificar valores para el nuevo cliente" };
            }
            // Only Name and MiddleName are required, so RTN, address, phone and email may be empty
            // here.
            if(string.IsNullOrEmpty(costumer.Name))
            {
                return new Response { Message = "Es necesario incluir un nombre" };
            }
            if(string.IsNullOrEmpty(costumer.MiddleName))
            {
                return new Response { Message = "Es necesario incluir un apellido" };
            }


            return new Response { Message = string.Empty };
        }

        

       
    }
}
