/*
 * Exposes the enterprise configuration service over HTTP under api/Enterprise. Each action passes
 * its input straight to one service method and returns that Response unchanged. Every action
 * except AddNewJalmeviaSuscription requires an authenticated caller. The user is named by a userId
 * sent in the query string or body, which the service resolves to permissions through the token
 * service.
 */
using FacturacionApi.Features.Common;
using FacturacionApi.Features.EnterpriseConfiguration.Helpers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace FacturacionApi.Features.EnterpriseConfiguration
{
    [Route("api/[controller]")]
    [ApiController]
    public class EnterpriseController : ControllerBase
    {
        private readonly IEnterpriseConfigurationService _enterpriseConfigurationService; 
        public EnterpriseController(IEnterpriseConfigurationService enterpriseConfigurationService)
        {
            _enterpriseConfigurationService = enterpriseConfigurationService;
        }

        [Authorize]
        [HttpPost("AddEnterprise")]
        public async Task<Response> AddEnterprise([FromBody] EnterpriseDTO enterprise)
        {
            var response = await _enterpriseConfigurationService.AddEnterprise(enterprise);
            return response;
        }
        /// <summary>
        /// Has no [Authorize] attribute, so it accepts requests from unauthenticated callers.
        /// </summary>
        [HttpPost("AddNewJalmeviaSuscription")]
        public async Task<Response> AddNewJalmeviaSuscription([FromBody] NewJalmeviaSuscription newJalmevia)
        {
            var response = await _enterpriseConfigurationService.AddNewJalmeviaConfiguration(newJalmevia);
            return response;
        }
        [Authorize]
        [HttpGet("GetEnterprise")]
        public async Task<Response> GetEnterprise(string userId)
        {
            var response = await _enterpriseConfigurationService.GetEnterprise(userId);
            return response;
        }
        [Authorize]
        [HttpGet("GetEnterprisePayTypes")]
        public async Task<Response> GetEnterprisePayTypes(string userId)
        {
            var response = await _enterpriseConfigurationService.GetEnterprisePayTypes(userId);
            return response;
        }

        [Authorize]
        [HttpGet("GetEnterprisePayTypesreport")]
        public async Task<Response> GetEnterprisePayTypesreport(string userId)
        {
            var response = await _enterpriseConfigurationService.GetPayTypesByEnterpriseReport(userId);
            return response;
        }
        [Authorize]
        [HttpGet("GetGenericPayTypes")]
        public async Task<Response> GetGenericPayTypes(string userId)
        {
            var response = await _enterpriseConfigurationService.GetPayTypesGenericValues(userId);
            return response;
        }

        /// <summary>
        /// Even without [FromBody], [ApiController] binds this complex parameter from the request
        /// body.
        /// </summary>
        [Authorize]
        [HttpPost("AddPayEnterprise")]
        public async Task<Response> AddPayEnterprise(PayTypeEnterpriseRequest request)
        {
            var response = await _enterpriseConfigurationService.AddPayEnterprise(request);
            return response;
        }

        /// <summary>
        /// A GET that changes no data; the Data of its Response holds a new token for the warehouse
        /// given by id.
        /// </summary>
        [Authorize]
        [HttpGet("ChangeWareHouse")]
        public async Task<Response> ChangeWareHouse(int id,string userId)
        {
            var response = await _enterpriseConfigurationService.ChangeWarehouse(id, userId);
            return response;
        }

        [Authorize]
        [HttpPost("AddNewStudentBonus")]
        [Consumes("multipart/form-data")]
        public async Task<Response> AddNewStudentBonus(IFormFile file, string name, string code)
        {

            return new Response()
            {
                Message = ""
            };
        }
    }
}
