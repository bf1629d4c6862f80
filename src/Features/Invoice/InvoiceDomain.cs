/*
 * Groups stateless validation checks for invoicing. Each check returns a Response whose Message is
 * empty when the input passes and holds a Spanish error text otherwise, so callers test Message
 * for emptiness rather than looking at Data. Checks return at the first failed rule, so the order
 * of the if statements decides which message the user sees when several rules fail at once.
 */
using FacturacionApi.Features.Common;
using FacturacionApi.Features.Invoices;
using FacturacionApi.Features.Invoices.DTOS;
using FacturacionApi.Models.Entities.Invoices;
using FacturacionApi.Models.Entities.Location;
using FacturacionApi.Models.Entities.Users;

namespace FacturacionApi.Features.Invoice
{
    public class InvoiceDomain
    {
        public Response VerifyWareHouseWithEnterprise(Enterprise enterprise, WareHouse wareHouse)
        {
            if (enterprise == null || wareHouse == null)
            {
                return new Response
                {
                    Message = "No tiene una configuracion valida que concuerde con la empresa y el almacen"
                };
            }

            // Both objects exist at this point; the warehouse must also belong to this enterprise
            // by its EnterpriseId.
            if (wareHouse.EnterpriseId != enterprise.Id)
            {
                return new Response
                {
                    Message = "No concuerda el almacen con la empresa"
                };
            }

            return new Response
            {
                Message = string.Empty
            };
        }

        /// <summary>
        /// Validates a sale's payment lines against its products and the enterprise's configured
        /// pay types, in three steps that stop at the first failure. First, at least one pay type
        /// must be configured. Next, the payments must add up exactly to the product total. Last,
        /// every payment id must match a pay type of enterpriseId.
        /// </summary>
        public Response VerifyIfPayIsCorrect(List<invoicePayDetailDTO> PayDetailRequestDTO, List<PayTypeEnterprise> payEnterprise, List<ProductRequestDTO> productsList, int enterpriseId)
        {
            if (!payEnterprise.Any())
            {
                return new Response
                {
                    Message = "No se encuentra configuracion de pago"
                };
            }

            // Example: products of 2 × 10.50 and 1 × 4 give a sum of 25. Pay lines of 20 and 5
            // pass, while 20 and 4.99 fail, because the comparison is exact decimal equality with
            // no rounding or tolerance.
            var total = PayDetailRequestDTO.Sum(x => x.total);
            decimal sum = 0m;
            foreach (var product in productsList)
            {
                 sum += Convert.ToDecimal(product.quantity * product.price);
            }
            if (total != sum)
            {
                return new Response
                {
                    Message = "El total de los productos no concuerda con el valor pagado"
                };
            }

            // This loop runs only after the totals match, so a request with both a wrong total and
            // an unknown pay type reports the total. The search also requires the pay type's
            // EnterpriseId to equal enterpriseId, so an id configured for another enterprise is
            // rejected.
            foreach (var item in PayDetailRequestDTO)
            {
                var getType = payEnterprise.Find(x => x.Id == item.id && x.EnterpriseId == enterpriseId);
                if (getType == null)
                {
                    return new Response
                    {
                        Message = $"El tipo de pago para la cantidad {item.total} no esta configurado"
                    };
                }
            }

            return new Response
            {
                Message = string.Empty
            };
        }

        public Response verifyCostumer(Costumers costumer)
        {
            if (costumer == null)
            {
                return new Response
                {
                    Message = "El cliente es incorrecto, favor seleccione uno"
                };
            }

            return new Response
            {
                Message = string.Empty
            };
        }

        /// <summary>
        /// A null list and an empty list both produce the same message.
        /// </summary>
        public Response hasPayConfigured(List<PayTypeEnterprise> payType)
        {
            if (payType == null)
            {
                return new Response
                {
                    Message = "No se encontraron tipos de pago configurados, favor configurelos antes "
                };
            }
            if (!payType.Any())
            {
                return new Response
                {
                    Message = "No se encontraron tipos de pago configurados, favor configurelos antes "
                };
            }

            return new Response
            {
                Message = string.Empty
            };
        }

        public Response isEnterpriseValid(Enterprise enterprise)
        {
            if (enterprise == null)
            {
                return new Response
                {
                    Message = "La empresa es invalida"
                };

            }

            // An enterprise object with Id 0 fails even though it is not null.
            if(enterprise.Id == 0)
            {
                return new Response
                {
                    Message = "La empresa no es valida"
                };
            }

            return new Response
            {
                Message = string.Empty
            };
        }

        public Response VerifyRole(string role)
        {
            // Only the SuperAdmin and Administrador roles pass; any other value, including null or
            // an empty string, fails.
            if (role != Roles.SuperAdmin && role != Roles.Administrador)
            {
                return new Response
                {
                    Message = "Esta Accion solo la puede realizar un usuario Administrador"
                };
            }
            return new Response
            {
                Message = string.Empty
            };
        }
        /// <summary>
        /// Checks run in the order enterprise, warehouse, correlative, then user id, with each zero
        /// id meaning not assigned. The first unmet requirement is the one reported.
        /// </summary>
        public Response isUserValid(UserPermisionDetail permision)
        {
            if (permision == null)
            {
                return new Response
                {
                    Message = "No tiene permisos asignados"
                };
            }
            if (permision.EnterpriseId == 0)
            {
                return new Response
                {
                    Message = "No tiene una empresa asignada"
                };
            }
            if (permision.WareHouseId == 0)
            {
                return new Response
                {
                    Message = "No tiene una sucursal asignada"
                };
            }
            if (permision.CorrelativeId == 0)
            {
                return new Response
                {
                    Message = "Debe tener configurado un correlativo de facturas primero"
                };
            }
            if (string.IsNullOrEmpty(permision.UserId))
            {
                return new Response
                {
                    Message = "Su usuario tiene un problema, no se encuentra el Id, favor cierre sesion e inicie nuevamente, si el problema persiste comuniquese a soporte"
                };
            }

            return new Response
            {
                Message = string.Empty
            };
        }

        public Response isPointOfSaleValid(PointOfSale pointOfSale)
        {
            if (pointOfSale == null)
            {
                return new Response
                {
                    Message = "El punto de venta es invalido"
                };
            }
            // A warehouse id of 0 is treated as no warehouse assigned.
            if (pointOfSale.WareHouseId == 0)
            {
                return new Response
                {
                    Message = "El punto de venta no tiene un almacen valido"
                };
            }

            return new Response
            {
                Message = string.Empty
            };
        }

        /// <summary>
        /// Requires an active correlative whose FinalDate is still in the future and whose current
        /// number has not reached the final one.
        /// </summary>
        public Response isCorrelativeValid(InvoiceCorrelative correlative)
        {
            if (!correlative.IsActive)
            {
                return new Response { Message = "El correlativo no esta activo" };
            }

            // FinalDate is compared against DateTime.Now including the time of day, so a FinalDate
            // at midnight is already expired for the rest of that day.
            if (correlative.FinalDate < DateTime.Now)
            {
                return new Response { Message = "La fecha del correlativo es mayor a la fecha actual, considere agregar y activar un nuevo correlativo" };
            }

            // Uses >=, so the correlative is refused once ActualCorrelative equals
            // FinalCorrelative. With a final number of 500, a current value of 499 passes and 500
            // fails.
            if (correlative.ActualCorrelative >= correlative.FinalCorrelative)
            {
                return new Response { Message = "El correlativo siguiente es mayor que el correlativo asignado, considere agregar y activar un nuevo talonario de facturas" };
            }

            return new Response{ Message = string.Empty };
            
        }

        /// <summary>
        /// Formats the number as at least eight digits with leading zeros, so 42 becomes 00000042.
        /// Longer numbers are not cut, and a negative value keeps its minus sign.
        /// </summary>
        public string GetSarCorrelativeInvoiceWithPrefix(int correlative)
        {
            return correlative.ToString("D8");
        }

        public Response ValidateRequestForInvoiceReport(InvoiceReportRequest request)
        {
            if(request == null)
            {
                return new Response { Message = "Fechas invalidas" };
            }

            // DateTime.MinValue and MaxValue are treated as unset dates; MinValue is what a
            // default DateTime holds when the field is missing from the request.
            if(request.initialDate == DateTime.MinValue || request.initialDate == DateTime.MaxValue)
            {
                return new Response { Message = "Fecha de inicio no valida" };
            }
            if(request.finalDate == DateTime.MinValue || request.finalDate == DateTime.MaxValue )
            {
                return new Response { Message = "Fecha final no valida" };
            }
            // Only the calendar dates are compared, so two dates on the same day pass regardless
            // of their times.
            if(request.initialDate.Date > request.finalDate.Date)
            {
                return new Response { Message = "La fecha de inicio no puede ser mayor que la fecha final" };
            }

            return new Response { Message = String.Empty };
        }

        /// <summary>
        /// Allows a payment update only when it has a description, the invoice is on credit, and
        /// the invoice is active, checked in that order.
        /// </summary>
        public Response VerifyPayUpdate(PayUpdate request, Models.Entities.Invoices.Invoice invoice, List<PayInvoiceDetail> LastPayInvoice)
        {
            if(String.IsNullOrEmpty(request.description) )
            {
                return new Response { Message = "Debe agregar una descripcion a la actualizacion" };
            }

            if(invoice.InvoiceTermOfPay != PayMethod.Credit)
            {
                return new Response { Message = "Solo puede actualizar saldos en facturas al credito" };
            }

            if (!invoice.IsActive)
            {
                return new Response { Message = "La factura se encuentra en un estatus no permitido para actualizar el saldo" };
            }

            return new Response { Message = String.Empty };

        }

        /// <summary>
        /// Checks a product's discount for the item being sold. The discount must exist, must lie
        /// within its date window when HasDateRestriccion is set, and must have room for
        /// item.quantity more units when HasQuantityRestriccion is set.
        /// </summary>
        public Response VerifyDiscount(Discount discount, Models.Entities.Products product, ProductRequestDTO item)
        {
            if (discount == null)
            {
                return new Response { Message = $"El producto {product.Name} trae " +
                    $"un descuento asignado mas no se pudo encontrar un descuento valido" +
                    $"favor contacte a su administrador con el codigo de producto {product.Id}" };
            }

            if (discount.HasDateRestriccion)
            {
                var dateToday = DateTime.Now;
                // The window is inclusive on both ends by calendar day, so a discount whose
                // InitialDate and FinalDate both fall on today applies all day.
                if (discount.InitialDate.Date > dateToday.Date || discount.FinalDate.Date < dateToday.Date)
                {
                    return new Response { Message = "La fecha de aplicacion del descuento para el producto " + product.Name + " es invalida" };
                }
            }

            // Example: ActualQuantity 8 and MaxQuantities 10 accept a quantity of 2, which reaches
            // exactly 10, but reject a quantity of 3.
            if (discount.HasQuantityRestriccion && discount.ActualQuantity + item.quantity > discount.MaxQuantities)
            {
                return new Response { Message = "La cantidad cantidad maxima de unidadespara aplicar descuento del producto "
                    + product.Name + " ha sido superada" };
            }

            return new Response { Message = string.Empty };

        }
    }
}
