/*
 * Validates user permissions, products, prices, inventory transactions and discounts. Each method
 * returns a Response whose Message is empty on success, or a Spanish error text naming the first
 * failed check, so check order decides which message a caller sees. The class holds no state, and
 * each method is independent of the others.
 */
using FacturacionApi.Features.Common;
using FacturacionApi.Features.Inventories;
using FacturacionApi.Models.Entities;
using FacturacionApi.Models.Entities.Users;

namespace FacturacionApi.Features.Product;

public class ProductDomain
{
    /// <summary>
    /// Checks run in order: a missing detail, then WareHouseId 0, then EnterpriseId 0. A user with
    /// neither a warehouse nor an enterprise gets the warehouse message.
    /// </summary>
    public Response VerifyUserPermisionsToAddProducts(UserPermisionDetail? detail)
    {
        if (detail == null)
        {
            return new Response
            {
                Message =
                    "No se ha encontrado configuracion valida, considere hacer la configuracion inicial de agregar Empresa, Almacen, Punto de Venta y Talonario de Facturas"
            };
        }

        if (detail.WareHouseId == 0)
        {
            return new Response
            {
                Message = "No tiene asignado un Almacen"
            };
        }

        if (detail.EnterpriseId == 0)
        {
            return new Response
            {
                Message = "No tiene asignado una empresa"
            };
        }

        return new Response
        {
            Message = string.Empty
        };
    }

    /// <summary>
    /// 0 means no default location; any other value, negative included, passes.
    /// </summary>
    public Response VerifyLocalizationToProduct(int id)
    {
        if (id == 0)
        {
            return new Response
            {
                Message = "No tiene asignado una localizacion por defecto"
            };
        }


        return new Response
        {
            Message = string.Empty
        };
    }

    /// <summary>
    /// Order: null, taxId 0, negative quantity, negative cost, null name, negative price. Zero
    /// quantity, cost and price all pass. Only a null name fails, so an empty name passes.
    /// </summary>
    public Response VerifyProduct(ProductDTO product)
    {
        if (product == null)
        {
            return new Response
            {
                Message = "El producto es Nulo"
            };
        }

        if (product.taxId == 0)
        {
            return new Response
            {
                Message = "No ha seleccionado un tipo de impuesto"
            };
        }

        if (product.quantity < 0)
        {
            return new Response
            {
                Message = "La cantidad del producto debe ser mayor a 0"
            };
        }

        if (product.purcharsePrice < 0)
        {
            return new Response
            {
                Message = "El costo no puede ser negativo"
            };
        }

        if (product.name == null)
        {
            return new Response
            {
                Message = "Un nombre es obligatorio"
            };
        }
        

        if (product.price < 0)
        {
            return new Response
            {
                Message = "Un producto no puede tener un precio negativo"
            };
        }

        return new Response
        {
            Message = string.Empty
        };
    }

    public Response VerifyProductIsNotNull(Products product)
    {
        if (product == null)
        {
            return new Response
            {
                Message = "Producto No encontrado"
            };
        }

        return new Response
        {
            Message = string.Empty
        };
    }

    /// <summary>
    /// Checks only the price, with an upper bound that VerifyProduct lacks.
    /// </summary>
    public Response VerifyProductPrice(ProductDTO product)
    {
        if (product.price < 0)
        {
            return new Response
            {
                Message = "El precio no puede ser de valor negativo"
            };
        }

        // Compares the decimal price against 2,147,483,647: 2147483647.5 fails and 2147483647
        // passes.
        if (product.price > int.MaxValue)
        {
            return new Response
            {
                Message = "El precio es muy alto"
            };
        }

        return new Response
        {
            Message = string.Empty
        };
    }

    /// <summary>
    /// Only the four listed types are accepted. Buy checks sale price, cost and quantity. The two
    /// adjustment types require a description and then check cost and quantity. Transafer passes
    /// with no further checks. Prices and costs must lie in [0, int.MaxValue) and quantities from 1
    /// to int.MaxValue - 1; for example, a Buy with quantity 0 returns "La cantidad es invalida".
    /// </summary>
    public Response VerifyProductTransaccion(Models.ProductTransaccion request)
    {
        if (request.transaccionType != InventoryTransaccions.Buy &&
            request.transaccionType != InventoryTransaccions.Transafer &&
            request.transaccionType != InventoryTransaccions.AdjustmentAdd &&
            request.transaccionType != InventoryTransaccions.AdjustmentReduce)
        {
            return new Response
            {
                Message = "El tipo de transaccion no es correcto"
            };
        }

        if (request.transaccionType == InventoryTransaccions.Buy)
        {
            if (request.priceSale < 0 || request.priceSale >= int.MaxValue)
            {
                return new Response
                {
                    Message = "El precio es invalido"
                };
            }

            if (request.buyCost < 0 || request.buyCost >= int.MaxValue)
            {
                return new Response
                {
                    Message = "El costo de compra es invalido"
                };
            }

            // Because quantity is an int, the >= int.MaxValue test rejects only the single value
            // 2,147,483,647.
            if (request.quantity <= 0 || request.quantity >= int.MaxValue)
            {
                return new Response
                {
                    Message = "La cantidad es invalida"
                };
            }

            return new Response
            {
                Message = string.Empty
            };
        }

        // Adjustments do not look at priceSale.
        if (request.transaccionType == InventoryTransaccions.AdjustmentAdd ||
            request.transaccionType == InventoryTransaccions.AdjustmentReduce)
        {
            if (string.IsNullOrEmpty(request.description))
            {
                return new Response
                {
                    Message = "Es obligatorio incluir una descripcion"
                };
            }

            if (request.buyCost < 0 || request.buyCost >= int.MaxValue)
            {
                return new Response
                {
                    Message = "El costo es invalido"
                };
            }

            if (request.quantity <= 0 || request.quantity >= int.MaxValue)
            {
                return new Response
                {
                    Message = "La cantidad es incorrecta"
                };
            }


            return new Response
            {
                Message = string.Empty
            };
        }

        // Reached only by Transafer, since every other allowed type returned above.
        return new Response
        {
            Message = string.Empty
        };
    }

    /// <summary>
    /// Global discounts skip every check. Otherwise the rules are: Total from 0 to 100 inclusive, a
    /// non-empty name, at least one restriction, an initial date not after the final date (equal
    /// dates pass), and MaxQuantities above 0. For example, Total 150 fails before the name is
    /// examined.
    /// </summary>
    public Response VerifyDiscount(DiscountDTO discount)
    {
        if (discount.isGlobalDiscount)
        {
            return new Response
            {
                Message = string.Empty
            };
        }
        if (discount.Total < 0 || discount.Total > 100)
        {
            return new Response
            {
                Message = "El monto del descuento debe estar entre 0 y 100"
            };
        }
        
        if(string.IsNullOrEmpty(discount.Name))
        {
            return new Response
            {
                Message = "Debe asignar un nombre a la promoción"
            };
        }
        
        
        // Both restrictions may be set together, and each is then checked.
        if (!discount.HasDateRestriction && !discount.HasQuantityRestriction)
        {
            return new Response
            {
                Message = "Debe configurar si tiene Fecha de restricción o Cantidad de restricción"
            };
        }

        if (discount.HasDateRestriction)
        {
            if (discount.InitialDate > discount.FinalDate)
            {
                return new Response
                {
                    Message = "La fecha inicial no puede ser mayor que la fecha final"
                };
            }
        }

        if (discount.HasQuantityRestriction)
        {
            if (discount.MaxQuantities <= 0)
            {
                return new Response
                {
                    Message = "La cantidad asignada debe ser mayor a 0"
                };
            }
        }
        
        return new Response
        {
            Message = string.Empty
        };
    }
}
