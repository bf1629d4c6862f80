/*
 * Exposes the invoice endpoints under api/Invoice as a thin layer. Each action requires an
 * authenticated caller, passes its bound input straight to one IInvoicesServices call and returns
 * that call's Response without inspecting it. The controller keeps no state beyond the injected
 * service, so every rule, lookup and error message lives in the service layer. Success or failure
 * is signalled by the Response contents rather than by the HTTP status code.
 */
using FacturacionApi.Features.Common;
using FacturacionApi.Features.Invoices;
using FacturacionApi.Features.Invoices.DTOS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace FacturacionApi.Features.Invoice
{
    [Route("api/[controller]")]
    [ApiController]
    public class InvoiceController : ControllerBase
    {
        /// <summary>
        /// Injected service that every action delegates to; it is assigned once in the constructor.
        /// </summary>
        private readonly IInvoicesServices _invoicesServices;

        public InvoiceController(IInvoicesServices invoicesServices)
        {
            _invoicesServices = invoicesServices;
        }

        /// <summary>
        /// The service returns a Response, which is implicitly wrapped into the
        /// ActionResult&lt;Response&gt;, so this action answers with status 200 and the body even
        /// when the Response carries an error message.
        /// </summary>
        [Authorize]
        [HttpPost("AddInvoice")]
        public async Task<ActionResult<Response>> AddInvoiceAsync(InvoiceRequest request)
        {
            var result = await _invoicesServices.AddInvoices(request);
            return result;
        }
        
        [Authorize]
        [HttpGet("GetInvoicesByWareHouse")]
        public async Task<Response> GetInvoicesByWareHouse(string userId)
        {
            var result = await _invoicesServices.GetInvoiceListByUser(userId);
            return result;
        }

        /// <summary>
        /// All four route segments are required. printInvoice and sendMail are bound from the path,
        /// so they must parse as booleans such as true or false, or model binding rejects the
        /// request.
        /// </summary>
        [Authorize]
        [HttpGet("{userId}/{invoiceId}/{printInvoice}/{sendMail}")]
        public async Task<Response> GetInvoiceById(string userId, int invoiceId, bool printInvoice, bool sendMail)
        {
            
            var result = await _invoicesServices.GetInvoiceById(userId, invoiceId, printInvoice, sendMail);
            return result;
        }

        [Authorize]
        [HttpGet("Cancel/{userId}/{invoiceId}")]
        public async Task<Response> Cancel(string userId, int invoiceId)
        {
            var result = await _invoicesServices.CancelInvoice(userId, invoiceId);
            return result;
        }

        [Authorize]
        [HttpPost("GetInvoicesReport")]
        public async Task<Response> GetInvoicesReport(InvoiceReportRequest request)
        {
            var result = await _invoicesServices.GetInvoicesReport(request);
            return result;
        }

        [Authorize]
        [HttpPost("GetTax")]
        public async Task<Response> GetTax(InvoiceReportRequest request)
        {
            Response result = await _invoicesServices.GetTaxReport(request);
            return result;
        }

        [Authorize]
        [HttpPost("UpdatePayDetail")]
        public async Task<Response> UpdatePayDetail(PayUpdate request)
        {
            var result = await _invoicesServices.UpdatePayDetail(request);
            return result;
        }

        [Authorize]
        [HttpPost("AddInvoiceProform")]
        public async Task<Response> AddInvoiceProform(ProformRequest request)
        {
            var result = await _invoicesServices.AddInvoiceProform(request);
            return result;
        }

        /// <summary>
        /// This is a POST with no body: the service call takes no arguments, so nothing sent by the
        /// caller narrows the result.
        /// </summary>
        [Authorize]
        [HttpPost("GetInvoiceProform")]
        public async Task<Response> GetInvoiceProform()
        {
            var result = await _invoicesServices.GetInvoiceProform();
            return result;
        }

    }
}
