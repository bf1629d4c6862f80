/*
 * Holds stateless checks for correlative and point-of-sale setup, each returning a Response whose
 * empty Message means the check passed and whose non-empty Spanish message explains the first rule
 * that failed. The user checks run field by field in a fixed order, so the caller only sees the
 * earliest missing setting. A second group splits complete correlative strings on "-" and picks
 * out segments by position. A third group confirms that a loaded point of sale or talonario
 * belongs to the caller's warehouse.
 */
using FacturacionApi.Features.Common;
using FacturacionApi.Models.Entities.Invoices;
using FacturacionApi.Models.Entities.Users;
using FacturacionApi.Models.Repositories.UnitOfWork;

namespace FacturacionApi.Features.SarCorrelative
{
    public class SARCorrelativeDomain
    {
        /// <summary>
        /// Gate for creating a correlative: the user needs an enterprise and a warehouse and must
        /// not already have a correlative, so CorrelativeId 0 is the only value that passes.
        /// </summary>
        public Response VerifyUser(UserPermisionDetail user)
        {
            if (user == null)
                return new Response() { Message = "No se encontro configuracion de usuario" };

            if (user.EnterpriseId == 0)
                return new Response() { Message = "Debe crear una empresa antes de crear un correlativo" };
            if (user.WareHouseId == 0)
                return new Response() { Message = "Debe crear una empresa antes de crear un correlativo" };
            if (user.CorrelativeId != 0)
                return new Response() { Message = "Ya tiene un correlativo creado" };

            return new Response() { Message = String.Empty };
        }
        /// <summary>
        /// Gate for reading a correlative: it reverses VerifyUser's CorrelativeId rule and also
        /// requires an assigned point of sale.
        /// </summary>
        public Response VerifyUserToGetCorrelative(UserPermisionDetail user)
        {
            if (user == null)
                return new Response() { Message = "No se encontro configuracion de usuario" };

            if (user.EnterpriseId == 0)
                return new Response() { Message = "Debe crear una empresa antes de crear un correlativo" };
            if (user.WareHouseId == 0)
                return new Response() { Message = "Debe crear una sucursal antes de crear un correlativo" };
            if (user.PointOfSaleId == 0)
                return new Response() { Message = "Debe tener asignado un punto de venta antes de crear un correlativo" };
            if (user.CorrelativeId == 0)
                return new Response() { Message = "No tiene un correlativo creado" };

            return new Response() { Message = String.Empty };
        }
        public Response VerifyFullCorrelativeIsCorrect(CorrelativeDTO correlative)
        {
            // Both complete strings must be non-null because they are split before any check; a
            // string with fewer dash-separated parts than Properties.DeaultCorrelativeLength is
            // rejected.
            var splitTextInitialCorrelative = correlative.completeInitialCorrelative.Split("-");
            var splitTextFinalCorrelative = correlative.completeFinalCorrelative.Split("-");
            if (splitTextInitialCorrelative.Length < Properties.DeaultCorrelativeLength)
                return new Response() { Message = "El formato de correlativo inicial completo es invalido" };
            if (splitTextFinalCorrelative.Length < Properties.DeaultCorrelativeLength)
                return new Response() { Message = "El formato de correlativo final es invalido" };

            return new Response() { Message = String.Empty };
        }
        public string GetEstablecimientoPoint(string completeCorrelative)
        {
            // For "A-B-C" this returns "A"; an empty string splits into one empty part, so the
            // result is then empty too.
            var splitTextCorrelative = completeCorrelative.Split("-");
            if (splitTextCorrelative.Length == 0)
                return string.Empty;
            return splitTextCorrelative[0];
        }
        public string GetEmisionPoint(string completeCorrelative)
        {
            var splitTextCorrelative = completeCorrelative.Split("-");
            // For "A-B-C" this returns "B"; with no dash there is only one part, and the result is
            // empty.
            if (splitTextCorrelative.Length < 2)
                return string.Empty;
            return splitTextCorrelative[1];
        }
        public string GetDocumentType(string completeCorrelative)
        {
            var splitTextCorrelative = completeCorrelative.Split("-");
            // The third part is returned only when the string has at least the configured part
            // count; otherwise the result is empty.
            if (splitTextCorrelative.Length < Properties.DeaultCorrelativeLength)
                return string.Empty;
            return splitTextCorrelative[2];
        }

        public Response VerifyUserToGetPointOfSale(UserPermisionDetail request)
        {
            // There is no null check here, so the caller must pass a loaded user.
            if (request.EnterpriseId == 0)
                return new Response() { Message = "Debe tener configurada una empresa" };

            if (request.WareHouseId == 0)
                return new Response() { Message = "Debe tener configurada una sucursal" };

            return new Response() { Message = String.Empty };
        }
        public Response VerifyHasWarePointOfSaleWareHouse(int pointOfSale, int talonario)
        {
            // Zero stands for "nothing selected" for both the point of emission and the talonario.
            if (pointOfSale == 0)
                return new Response() { Message = "Favor seleccione un Punto de emisión" };

            if (talonario == 0)
                return new Response() { Message = "Favor seleccione un Talonario" };

            return new Response() { Message = String.Empty };
        }

        public Response VerifyPointOfSale(PointOfSale pointOfSale, int wareHouseId)
        {
            if (pointOfSale == null)
                return new Response() { Message = "No se pudo encontrar el punto de emision" };

            // A point of sale from another warehouse is refused even if it exists, so a user can
            // only be bound to one inside their own branch.
            if (pointOfSale.WareHouseId != wareHouseId)
                return new Response() { Message = "El punto de emision con la sucursal actual no concuerdan" };

            return new Response() { Message = String.Empty };
        }
        public Response VerifyTalonario(InvoiceCorrelative talonario, int warehoseId)
        {
            if (talonario == null)
                return new Response() { Message = "No se pudo encontrar el talonario de emision" };

            if (talonario.WareHouseId != warehoseId)
                return new Response() { Message = "El talonario con la sucursal actual no concuerdan" };

            return new Response() { Message = String.Empty };
        }

        public Response VerifyIfCanModifyUserPermision(UserPermisionDetail permision)
        {
            // Only existence is checked; any loaded permission record passes.
            if (permision == null)
                return new Response() { Message = "No se pudo encontrar el usuario asociado a esta sucursal" };

            return new Response() { Message = String.Empty };
        }
    }
}
