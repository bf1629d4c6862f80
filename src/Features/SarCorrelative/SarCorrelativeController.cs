/*
 * Exposes authorized HTTP endpoints for correlatives, points of sale, talonarios and
 * user-talonario links. Each endpoint passes its input unchanged to ISARCorrelativeService and
 * returns the service's Response. Failures travel inside Response.Message rather than as an error
 * status, so clients must inspect the body.
 */
using FacturacionApi.Features.Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace FacturacionApi.Features.SarCorrelative
{
    [Route("api/[controller]")]
    [ApiController]
    public class SarCorrelativeController : ControllerBase
    {
        private readonly ISARCorrelativeService _sarCorrelService;
        public SarCorrelativeController(ISARCorrelativeService sarCorrelService)
        {
            _sarCorrelService = sarCorrelService;
        }

        [Authorize]
        [HttpPost("create-correlative")]
        public async Task<ActionResult<Response>> CreateCorrelative([FromBody] CorrelativeDTO correlative)
        {
            // Wrapped in Ok, so the status is 200 whatever the Message says.
            Response result = await _sarCorrelService.AddCorrelative(correlative);
            return Ok(result);
        }
        [Authorize]
        [HttpGet("GetCorrelative")]
        public async Task<ActionResult<Response>> GetCorrelative(string userId)
        {
            Response result = await _sarCorrelService.GetCorrelative(userId);
            return Ok(result);
        }

        [Authorize]
        [HttpGet("GetPointOfSaleValues")]
        public async Task<Response> GetPointOfSaleValues(string userId)
        {
            // A plain Response is also serialized by ASP.NET Core with a 200 status, so the result
            // matches the Ok-wrapped actions above.
            Response result = await _sarCorrelService.GetPointOfSaleValues(userId);
            return result;
        }
        [Authorize]
        [HttpGet("GetTalonariosSarValues")]
        public async Task<Response> GetTalonariosSarValues(string userId)
        {
            Response result = await _sarCorrelService.GetTalonariosSarValues(userId);
            return result;
        }
        [Authorize]
        [HttpPost("AddNewUserTalonario")]
        public async Task<Response> AddNewUserTalonario(UserTalonario request)
        {
            Response result = await _sarCorrelService.AddNewUserTalonario(request);
            return result;
        }
    }
}
