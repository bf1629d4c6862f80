/*
 * Validates enterprise data, a user's permission detail and an enterprise payment type before the
 * caller acts on them. Each method checks fields in a fixed order and returns a Response at the
 * first failure, with a Spanish message for that field. An empty Message means every check passed,
 * so callers test Message rather than a flag.
 */
using FacturacionApi.Features.Common;
using FacturacionApi.Features.EnterpriseConfiguration.Helpers;
using FacturacionApi.Models.Entities.Users;

namespace FacturacionApi.Features.EnterpriseConfiguration
{
    public class EnterpriseConfigurationDomain
    {
        /// <summary>
        /// Null or empty fields fail, but whitespace-only strings pass because only IsNullOrEmpty
        /// is used.
        /// </summary>
        public Response ValidateEnterprise(EnterpriseDTO enterprise)
        {
            if (enterprise == null)
                return new Response { Message = "Empresa no valida" };

            if (string.IsNullOrEmpty(enterprise.name))
                return new Response { Message = "Nombre no valido" };
            if (string.IsNullOrEmpty(enterprise.comercialName))
                return new Response { Message = "Nombre comercial no valido" };
            if (string.IsNullOrEmpty(enterprise.city))
                return new Response { Message = "Ciudad no valida no valido" };
            if (string.IsNullOrEmpty(enterprise.address))
                return new Response { Message = "Direccion no valido" };
            if (string.IsNullOrEmpty(enterprise.rtn))
                return new Response { Message = "RTN no valido" };
            if (string.IsNullOrEmpty(enterprise.phone))
                return new Response { Message = "Telefono no valido" };
            if (string.IsNullOrEmpty(enterprise.email))
                return new Response { Message = "Correo no valido" };
            return new Response { Message = string.Empty };
        }

        public Response ValidateUserPermision(UserPermisionDetail permisionDetail, bool isCreating)
        {
            if (permisionDetail == null)
                return new Response { Message = "No es valido el permiso" };

            if (string.IsNullOrEmpty(permisionDetail.Email))
                return new Response { Message = "El correo es invalido, favor inicie sesion nuevamente" };

            // When creating, a non-zero EnterpriseId means the user already has an enterprise and
            // creation is refused; when not creating, the id is not checked.
            if (isCreating == true && permisionDetail.EnterpriseId != 0)
                return new Response { Message = "Ya tiene creada una empresa" };
            return new Response {Message = string.Empty };
        }

        public Response ValidateAddEnterprisePayType(PayTypeEnterpriseRequest request)
        {
            if (request == null)
                return new Response { Message = "Favor enviee datos correctos" };
            if (string.IsNullOrEmpty(request.name))
                return new Response { Message = "El nombre ingresado no es correcto" };
            // An id of 0 counts as no payment type selected.
            if (request.id == 0)
                return new Response { Message = "Favor seleccione una tipo" };

            return new Response { Message = string.Empty };
        }
    }
}
