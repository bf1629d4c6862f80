/*
 * Exposes an authorized POST at api/Logger/GetActivityReport that passes the report request to the
 * injected ILogger's GetReport and returns its Response unchanged.
 */
using FacturacionApi.Features.Common;
using FacturacionApi.Features.Invoices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace FacturacionApi.Features.Logger
{
    [Route("api/[controller]")]
    [ApiController]
    public class LoggerController : ControllerBase
    {
        private readonly ILogger _logger;

        public LoggerController(ILogger logger)
        {
            _logger = logger;
        }

        [Authorize]
        [HttpPost("GetActivityReport")]
        public async Task<Response> GetActivityReport(InvoiceReportRequest request)
        {
            var result = await _logger.GetReport(request);
            return result;
        }

    }
}
