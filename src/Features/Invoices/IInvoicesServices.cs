/*
 * Invoice contract covering creation, listing, lookup, cancellation, invoice and tax reports,
 * payment updates and proformas. Every member except GenerateJsonInformation is asynchronous and
 * returns a Response; that one returns a string synchronously, built from an invoice response, its
 * warehouse and a barcode writer.
 */
using FacturacionApi.Features.Common;
using FacturacionApi.Features.EnterpriseConfiguration.Helpers;
using FacturacionApi.Features.Invoices.DTOS;
using FacturacionApi.Models.Entities.Invoices;
using FacturacionApi.Models.Entities.Location;
using FacturacionApi.Models.Repositories.UnitOfWork;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System;
using Invoice = FacturacionApi.Models.Entities.Invoices.Invoice;

namespace FacturacionApi.Features.Invoices
{
    public interface IInvoicesServices
    {
        Task<Response> AddInvoices(InvoiceRequest request);
        Task<Response> GetInvoiceListByUser(string userId);
        /// <summary>
        /// The flags choose whether the invoice is printed and mailed.
        /// </summary>
        Task<Response> GetInvoiceById(string userId, int invoiceId, bool printInvoice, bool sendMail);
        Task<Response> CancelInvoice(string userId, int invoiceId);
        Task<Response> GetInvoicesReport(InvoiceReportRequest request);
        Task<Response> GetTaxReport(InvoiceReportRequest request);
        Task<Response> UpdatePayDetail(PayUpdate request);
        /// <summary>
        /// Proformas have their own request type, and GetInvoiceProform takes no user id, unlike
        /// the invoice list.
        /// </summary>
        Task<Response> AddInvoiceProform(ProformRequest request);
        Task<Response> GetInvoiceProform();
        /// <summary>
        /// IsReprint, isAInvoice and isAEtiqueta are independent bools, so the signature allows any
        /// combination of them, including all false.
        /// </summary>
        String GenerateJsonInformation(InvoiceResponseDTO response, WareHouse wareHouse, bool IsReprint, bool isAInvoice, bool isAEtiqueta, BarcodeWriterOwn barcode);
    }
}
