/*
 * Records inventory movements and turns a product's movements into a kardex report with
 * weighted-average costing. GetKardexByProductId loads the user's permission detail through the
 * common service, checks warehouse, enterprise and role, loads the product and its transactions
 * through the unit of work, writes a log entry, then hands the transactions to GetKardex.
 * CreateInventoryTransaccion adds one InventaryTransaccion to the unit of work and commits only
 * when asked, so a caller can batch it with its own pending changes. Failures come back as a
 * Response with a non-empty Message.
 */
using FacturacionApi.Features.Common;
using FacturacionApi.Features.Logger;
using FacturacionApi.Models.Entities;
using FacturacionApi.Models.Entities.Inventories;
using FacturacionApi.Models.Entities.Location;
using FacturacionApi.Models.Entities.Specifications.Inventory;
using FacturacionApi.Models.Entities.Specifications.Product;
using FacturacionApi.Models.Repositories.UnitOfWork;
using System.Linq;
using System.Security.Principal;

namespace FacturacionApi.Features.Inventories
{
    public class InventoryService : IInventoryService
    {
        private readonly InventoryDomain _inventoryDomain;
        private readonly IUnitOfWork _unitOfWork;
        private readonly IComonService _comonService;
        private readonly ILogger _logger;
        public InventoryService(InventoryDomain inventoryDomain, IUnitOfWork unitOfWork,
            IComonService comonService, ILogger logger)
        {
            _inventoryDomain = inventoryDomain;
            _unitOfWork = unitOfWork;
            _comonService = comonService;
            _logger = logger;
        }
        /// <summary>
        /// Returns true when the entity is added and either no commit was requested or the commit
        /// reported at least one affected row. Returns false when Complete reports zero rows.
        /// </summary>
        public async Task<bool> CreateInventoryTransaccion(InventoryTransaccionDTO transaccion, bool SaveChanges)
        {
            if (!_inventoryDomain.VerifyTransaccion())
                return false;
            var entity = new InventaryTransaccion(transaccion.productId, transaccion.price, transaccion.Credit,
                transaccion.Debit, transaccion.type, transaccion.name, transaccion.Description);
            _unitOfWork.Repository<InventaryTransaccion>().AddEntity(entity);
            if (SaveChanges)
            {
                var result = await _unitOfWork.Complete();
                if (result > 0)
                    return true;
            }
            else
                return true;

            return false;
        }

        /// <summary>
        /// Checks run in this order, and the first failure is returned: warehouse missing,
        /// inventory flag off, no enterprise, role outside super admin and admin, product missing,
        /// no transactions. The enterprise result is computed first but is only returned after both
        /// warehouse checks.
        /// </summary>
        public async Task<Response> GetKardexByProductId(string userId, int productId)
        {
            var userPermisions = _comonService.GetUserPermisionDetail(userId);
            var userResponse = _inventoryDomain.VerifyUser(userPermisions);
            var warehouse = await _unitOfWork.Repository<WareHouse>().GetByIdAsync(userPermisions.WareHouseId);
            if (warehouse == null)
                return new Response { Message = "No tiene una empresa asignada" };
            if (!warehouse.HasInventoryActive)
                return new Response { Message = "No tiene configurado el Inventario Automatico" };
            if (!string.IsNullOrEmpty(userResponse.Message))
                return userResponse;
            var validateResponse = _comonService.VerifyIfUserHasThisAccess(_comonService.GetSuperAdminAndAdminRole(),
                userPermisions.Role);
            if (!string.IsNullOrEmpty(validateResponse.Message))
                return validateResponse;
            var filterProduct = new GetProducByIdWithSpec(productId);
            var product = await _unitOfWork.Repository<Products>().GetByIdWithSpec(filterProduct);
            if (product == null)
                return new Response { Message = "No se pudo encontrar el producto" };

            var filter = new GetInventoryTransaccionByProductId(productId);
            var transaccions = await _unitOfWork.Repository<InventaryTransaccion>().GetAllWithSpec(filter);
            if (!transaccions.Any())
                return new Response { Message = "El producto seleccionado no tiene movimietos" };

            // The log is written before the kardex is built, so every request that passes all
            // checks is logged.
            var logg = $"Genero Kardex para el producto {product.Name}";
            var log = new LoggerDTO(logg, 156,
               userPermisions.Name, "Invoice","Invoice",userPermisions.WareHouseId);
            await _logger.CreateLogerTransaccion(log);

            return GetKardex(transaccions.ToList(), product);
        }

        /// <summary>
        /// Walks the transactions in Id order, keeps the previous row in lastBalance and emits one
        /// row per movement. The first movement opens the balance whatever its type. Buys and
        /// invoice reverts recompute the unit cost as a weighted average. Sales and both adjustment
        /// types keep the last unit cost and change only the quantity. Movements of any other type,
        /// such as Transfer, produce no row but still advance count, so row ids can skip numbers.
        /// </summary>
        private Response GetKardex(List<InventaryTransaccion> transaccions, Products product)
        {
            var check = 0;
            var entradas = new List<ProductKardex>();
            var price = 0M;
            var count = 0;
            var lastBalance = new ProductKardex();
            // Sorting by Id rather than TransaccionDate sets the sequence that the running balance
            // follows.
            transaccions = transaccions.OrderBy(x => x.Id).ToList();
            foreach (var item in transaccions)
            {
                count += 1;
                // lastBalance starts with id 0, and every emitted row gets id count, which is at
                // least 1, so this branch runs only for the first transaction. Its balance
                // quantity becomes Credit and its balance value becomes Credit times Price.
                if (lastBalance.id == check)
                {
                    var kardex = new ProductKardex
                    {
                        id = count,
                        fecha = item.TransaccionDate.ToLongDateString(),
                        tipo = item.Name,
                        descripcion = item.Description,
                        costoUnitario = item.Price,
                        entradaCantidad = item.Credit,
                        entradaValor = item.Price,
                        balanceCantidad = item.Credit + lastBalance.balanceCantidad,
                        balanceValor = item.Credit * item.Price
                    };
                    entradas.Add(kardex);
                    lastBalance = kardex;
                }
                else if (item.Name == InventoryTransaccions.Buy || item.Name == InventoryTransaccions.InvoiceRevert)
                {
                    // Weighted average rounded to 2 decimals. With 10 units on hand at 5.00 and a
                    // buy of 10 at 8.00, price = (80 + 50) / 20 = 6.50, which gives a balance of
                    // 20 units worth 130.00.
                    price = Math.Round((item.Price * item.Credit + lastBalance.costoUnitario * lastBalance.balanceCantidad) / (item.Credit + lastBalance.balanceCantidad),2);
                    var kardex = new ProductKardex
                    {
                        id = count,
                        fecha = item.TransaccionDate.ToLongDateString(),
                        tipo = item.Name,
                        descripcion = item.Description,
                        costoUnitario = price,
                        entradaCantidad = item.Credit,
                        entradaValor = item.Price,
                        balanceCantidad = item.Credit + lastBalance.balanceCantidad,
                        balanceValor = (item.Credit + lastBalance.balanceCantidad) * price
                    };
                    entradas.Add(kardex);
                    lastBalance = kardex;
                }
                else if (item.Name == InventoryTransaccions.Sale)
                {
                    // Sales lower the quantity by Debit and value the remaining stock at the last
                    // unit cost. Continuing the example, a sale of 4 leaves 16 units worth 104.00.
                    // salidaValor holds the transaction Price, not quantity times cost.
                    var kardex = new ProductKardex
                    {
                        id = count,
                        tipo = item.Name,
                        fecha = item.TransaccionDate.ToLongDateString(),
                        descripcion = item.Description,
                        costoUnitario = lastBalance.costoUnitario,
                        salidaCantidad = item.Debit,
                        salidaValor = item.Price,
                        balanceCantidad = lastBalance.balanceCantidad - item.Debit,
                        balanceValor = (lastBalance.balanceCantidad - item.Debit) * lastBalance.costoUnitario
                    };
                    lastBalance = kardex;
                    entradas.Add(kardex);
                }
                else if (item.Name == InventoryTransaccions.AdjustmentAdd)
                {
                    // Additions raise the quantity by Credit without changing the unit cost.
                    var kardex = new ProductKardex
                    {
                        id = count,
                        tipo = item.Name,
                        fecha = item.TransaccionDate.ToLongDateString(),
                        descripcion = item.Description,
                        costoUnitario = lastBalance.costoUnitario,
                        entradaCantidad = item.Credit,
                        entradaValor = item.Price,
                        balanceCantidad = lastBalance.balanceCantidad + item.Credit,
                        balanceValor = (lastBalance.balanceCantidad + item.Credit) * lastBalance.costoUnitario
                    };
                    lastBalance = kardex;
                    entradas.Add(kardex);
                }
                else if (item.Name == InventoryTransaccions.AdjustmentReduce)
                {
                    // Reductions work like sales: the quantity drops by Debit and the unit cost
                    // stays the same.
                    var kardex = new ProductKardex
                    {
                        id = count,
                        tipo = item.Name,
                        fecha = item.TransaccionDate.ToLongDateString(),
                        descripcion = item.Description,
                        costoUnitario = lastBalance.costoUnitario,
                        salidaCantidad = item.Debit,
                        salidaValor = item.Price,
                        balanceCantidad = lastBalance.balanceCantidad - item.Debit,
                        balanceValor = (lastBalance.balanceCantidad - item.Debit) * lastBalance.costoUnitario
                    };
                    lastBalance = kardex;
                    entradas.Add(kardex);
                }


            }
            // The header reads product.Localization and product.Suppliers, so the product passed
            // in must have both loaded. The supplier shown is Name and MiddleName joined by a
            // space.
            var encabezado = new KardexEncabezado();
            encabezado.Product = product.Name;
            encabezado.Code = product.Code;
            encabezado.Ubicacion = product.Localization.Name;
            encabezado.Proveedor = product.Suppliers.Name +" "+ product.Suppliers.MiddleName;
            var result = new KardexDTO();
            result.Kardex = entradas;
            result.Encabezado = encabezado;
            return new Response { Data = result};
        }
    }
}
