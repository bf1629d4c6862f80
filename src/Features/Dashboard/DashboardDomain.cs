/*
 * Checks that a user's permission detail is complete enough to build dashboard statistics.
 */
using FacturacionApi.Features.Costumer;
using FacturacionApi.Features.Common;
using FacturacionApi.Models.Entities.Users;

namespace FacturacionApi.Features.Dashboard
{
    public class DashboardDomain
    {
        /// <summary>
        /// Checks run in order and the first failure wins: a null detail, then a zero enterprise,
        /// warehouse or correlative id. For example, a user with an enterprise but warehouse 0 gets
        /// the warehouse message even if the correlative is also 0.
        /// </summary>
        public Response isUserValid(UserPermisionDetail permision)
        {
            if (permision == null)
            {
                return new Response { Message = "No tiene permisos asignados" };
            }
            if (permision.EnterpriseId == 0)
            {
                return new Response { Message = "No tiene una empresa asignada para ver las estadisticas" };
            }
            if (permision.WareHouseId == 0)
            {
                return new Response { Message = "No tiene una sucursal asignada para ver las estadisticas" };
            }
            if (permision.CorrelativeId == 0)
            {
                return new Response { Message = "No tiene un correlativo de facturas asignado, debe tener uno configurado para ver las estadisticas" };
            }
            return new Response { Message = string.Empty };
        }
    }
}
