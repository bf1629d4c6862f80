/*
 * Validates supplier requests before any database work, returning an empty Message on success or
 * the message of the first failed rule, in the same Response convention as the other domain
 * classes. VerifyInsertSupplier checks the caller and is reused for reads as well as writes.
 */
using FacturacionApi.Features.Auth.TokenService;
using FacturacionApi.Features.Common;
using FacturacionApi.Models.Entities.Specifications.Suppliers;
using FacturacionApi.Models.Entities.SupplierModel;
using FacturacionApi.Models.Entities.Users;
using FacturacionApi.Models.Repositories.UnitOfWork;

namespace FacturacionApi.Features.Supplier
{
    public class SupplierDomain
    {
        public Response VerifyInsertSupplier(UserPermisionDetail user)
        {
            if (user == null)
                return new Response() { Message = "No se encuentra configuracion del usuario" };
            
            if (user.EnterpriseId == 0)
                return new Response() { Message = "El usuario no tiene una Empresa asignada" };

            return new Response() { Message = String.Empty };
        }
        public Response VerifySupplierPropierties(SupplierDTO supplier)
        {
            if (supplier == null)
                return new Response() { Message = "Debe especificar valores para el nuevo cliente" };

            // Id and isCreating must agree: a new supplier must have Id 0 and an update must name
            // a non-zero Id, so both {isCreating: true, Id: 4} and {isCreating: false, Id: 0}
            // fail.
            if (supplier.isCreating && supplier.Id != 0)
                return new Response() { Message = "No se puede crear, existe un error en los datos" };

            if (!supplier.isCreating && supplier.Id == 0)
                return new Response() { Message = "No se puede actualizar, existe un error en los datos" };

            // Address and CellPhone are optional; only the name, middle name and RTN are required.
            if (string.IsNullOrEmpty(supplier.Name))
                return new Response() { Message = "Es necesario incluir un nombre" };

            if (string.IsNullOrEmpty(supplier.MiddleName))
                return new Response() { Message = "Es necesario incluir un apellido" };

            if (string.IsNullOrEmpty(supplier.RTN))
                return new Response() { Message = "Es necesario incluir el RTN" };

            return new Response() { Message = String.Empty };
        }
    }
}
