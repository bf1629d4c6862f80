/*
 * Exposes one authorized GET endpoint, api/Inventory/GetKardexByProductId, which passes userId and
 * productId from the request straight to the injected inventory service and returns its Response
 * unchanged.
 */
using FacturacionApi.Features.Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace FacturacionApi.Features.Inventories
{

    [Route("api/[controller]")]
    [ApiController]
    public class InventoryController : ControllerBase
    {
        private readonly IInventoryService _inventoryService;
        public InventoryController(IInventoryService inventoryService)
        {
            _inventoryService = inventoryService;
        }

        [Authorize]
        [HttpGet("GetKardexByProductId")]
        public async Task<Response> GetKardexByProductId(string userId,int productId)
        {
            return await  _inventoryService.GetKardexByProductId(userId,productId);
        }


    }
}
