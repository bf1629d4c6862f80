/*
 * Exposes customer endpoints under api/Costumer. Every action requires an authenticated caller and
 * returns the service's Response unchanged. The GET actions take their inputs from the query
 * string, while the POST actions bind a CostumerRequestDTO from the body, whose userIdentifiquer
 * names the acting user.
 */
using FacturacionApi.Features.Auth.TokenService;
using FacturacionApi.Features.Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Security.Claims;

namespace FacturacionApi.Features.Costumer
{
    [Route("api/[controller]")]
    [ApiController]
    public class CostumerController : ControllerBase
    {
        private readonly ICostumer _costumerService;

        public CostumerController(ICostumer costumerService)
        {
            _costumerService = costumerService;
        }


        [Authorize]
        [HttpGet("All")]
        public async Task<Response> GetAllCostumers()
        {
            // Returns every customer, with no filtering by user or enterprise.
            var response = await _costumerService.GetCostumers();
            return response;
        }

        [Authorize]
        [HttpGet("GetByEnterprise")]
        public async Task<Response> GetAllByEnterprise(string userId)
        {
            // The service resolves the userId to an enterprise, and only customers linked to that
            // enterprise are listed.
            var response = await _costumerService.GetCostumersByEnterpriseSpec(userId);
            return response;
        }

        [Authorize]
        [HttpGet("GetByEnterpriseCostumerValues")]
        public async Task<Response> GetByEnterpriseCostumerValues(string userId)
        {
            // Returns dropdown entries rather than full customer records, with a default entry
            // always first.
            var response = await _costumerService.GetCostumersValues(userId);
            return response;
        }


        [Authorize]
        [HttpGet("GetByName")]
        public async Task<Response> GetAllByName(string name)
        {
            // Filters by name only, and no user or enterprise is taken into account.
            var response = await _costumerService.GetCostumersByNameSpec(name);
            return response;
        }

        [Authorize]
        [HttpPost("AddCostumer")]
        public async Task<Response> AddCostumer([FromBody] CostumerRequestDTO request)
        {
            var response = await _costumerService.AddCostumer(request);
            return response;
        }


        [Authorize]
        [HttpPost("EditCostumer")]
        public async Task<Response> EditCostumer([FromBody] CostumerRequestDTO request)
        {
            var response = await _costumerService.EditCostumer(request);
            return response;
        }

    }
}
