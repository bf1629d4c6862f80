/*
 * Creates, lists, reprints, cancels and reports on invoices for the calling user's enterprise and
 * warehouse. Each public entry point first resolves the user, through the token service or the
 * common service, and runs InvoiceDomain checks. A non-empty Response.Message from any check ends
 * the call with that Response. Data is read and staged through the shared IUnitOfWork repositories
 * and written with Complete. AddInvoices saves once to get the invoice id, then stages payment and
 * discount detail rows and saves again. Creation and reprint both end in GetInvoiceResponse, which
 * totals taxes, can mail an HTML rendering and, when printing, returns a gzip and Base64 payload.
 */
using System;
using System.Linq;
using System.IO.Compression;
using FacturacionApi.Models.Entities.Invoices;
using FacturacionApi.Models.Repositories.UnitOfWork;
using FacturacionApi.Models.Entities.Users;
using FacturacionApi.Features.Common;
using ISVNames = FacturacionApi.Features.Common.ISVNames;
using Roles = FacturacionApi.Features.Common.Roles;
using FacturacionApi.Utils;
using Costumers = FacturacionApi.Models.Entities.Users.Costumers;
using FacturacionApi.Features.EnterpriseConfiguration.Helpers;
using FacturacionApi.Models.Entities.Inventories;
using FacturacionApi.Features.Inventories;
using FacturacionApi.Features.Mail;
using System.Collections.Generic;
using FacturacionApi.Features.Invoice;
using FacturacionApi.Features.Auth.TokenService;
using FacturacionApi.Features.EnterpriseConfiguration;
using FacturacionApi.Models.Entities.Location;
using FacturacionApi.Models.Entities.Specifications.Enterprise;
using FacturacionApi.Models.Entities.Specifications.Invoices;
using FacturacionApi.Models.Entities.Specifications.Discounts;
using GetDiscountByProductId = FacturacionApi.Models.Entities.Specifications.Discounts.GetDiscountByProductId;
using Logger = FacturacionApi.Features.Logger;
using FacturacionApi.Features.Invoices.DTOS;
using FacturacionApi.Models.Entities;
using FacturacionApi.Models.Entities.Specifications.Users;
using System.Text;
using Newtonsoft.Json;

namespace FacturacionApi.Features.Invoices;

using Invoice = FacturacionApi.Models.Entities.Invoices.Invoice;

/// <summary>
/// Entities staged through _unitOfWork repositories in one method are written together by the next
/// Complete call. Many methods therefore stage several updates first and check the saved count once
/// at the end.
/// </summary>
public class InvoicesServices : IInvoicesServices
{
    private readonly IUnitOfWork _unitOfWork;
    /// <summary>
    /// Holds the validation rules. Every call site here treats an empty Message on the returned
    /// Response as a pass and returns the Response unchanged otherwise.
    /// </summary>
    private readonly InvoiceDomain _invoiceDomain;
    private readonly ITokenService _tokenService;
    /// <summary>
    /// Used only to record inventory movements for sales and cancellations. Stock counts on
    /// Products are changed directly in this class.
    /// </summary>
    private readonly IInventoryService _inventaryService;
    /// <summary>
    /// Supplies the enterprise's pay types, which the invoice listings use to build one total per
    /// pay type.
    /// </summary>
    private readonly IEnterpriseConfigurationService _enterpriseService;
    /// <summary>
    /// CancelInvoice and UpdatePayDetail resolve the user and check admin roles through this
    /// service. The other entry points use the private token-based GetUserPermisionDetail instead.
    /// </summary>
    private readonly IComonService _comomService;
    private readonly IMailService _mailService;

    /// <summary>
    /// Receives one audit entry per completed operation, tagged with the acting user's name and
    /// warehouse.
    /// </summary>
    private readonly Logger.ILogger _logger;

    public InvoicesServices(IUnitOfWork unitOfWork, InvoiceDomain invoiceDomain,
    ITokenService tokenService, IInventoryService inventoryService,
    IEnterpriseConfigurationService enterpriseService,
    IComonService comomService, IMailService mailService, Logger.ILogger logger)
    {
        _unitOfWork = unitOfWork;
        _invoiceDomain = invoiceDomain;
        _tokenService = tokenService;
        _inventaryService = inventoryService;
        _enterpriseService = enterpriseService;
        _comomService = comomService;
        _mailService = mailService;
        _logger = logger;
    }

    /// <summary>
    /// Every check on the user, enterprise, warehouse, pay setup, customer, point of sale and
    /// correlative runs before the product loop. A failing check returns its Response before any
    /// Complete call is reached. Inside the loop, a failing product or discount returns as well, so
    /// updates staged for earlier items are never saved by this method.
    /// </summary>
    public async Task<Response> AddInvoices(InvoiceRequest request)
    {
        // * Seccion de Usuario y Configuracion Inicial
        UserPermisionDetail user = GetUserPermisionDetail(request.userId);

        Response isValidResponse = _invoiceDomain.isUserValid(user);

        if (!String.IsNullOrEmpty(isValidResponse.Message))
            return isValidResponse;

        Enterprise enterprise = await _unitOfWork.Repository<Enterprise>().GetByIdAsync(user.EnterpriseId);

        Response isValidEnterprise = _invoiceDomain.isEnterpriseValid(enterprise);

        if (!String.IsNullOrEmpty(isValidEnterprise.Message))
            return isValidEnterprise;

        var wareHouse = await _unitOfWork.Repository<WareHouse>().GetByIdAsync(user.WareHouseId);

        if (wareHouse == null)
            return new Response { Message = "No hay configuracion de sucursal o tienda principal" };

        // * Formas de pago por empresa

        var payTypeSpec = new GetPayTypeEnterprise(enterprise.Id);

        // The same pay type list drives three steps: the configuration check, the validation of
        // the submitted payments, and the later naming of each saved payment.
        IReadOnlyList<PayTypeEnterprise> payTypeList = await _unitOfWork.Repository<PayTypeEnterprise>()
                                            .GetAllWithSpec(payTypeSpec);

        Response hasPayConfigured = _invoiceDomain.hasPayConfigured(payTypeList.ToList());

        if (!String.IsNullOrEmpty(hasPayConfigured.Message))
            return hasPayConfigured;

        // * Validar que las formas de pago enviadas esten bien

        Response IsPayValid = _invoiceDomain.VerifyIfPayIsCorrect(request.invoicePayDetail,
         payTypeList.ToList(), request.productsList, enterprise.Id);

        if (!String.IsNullOrEmpty(IsPayValid.Message))
            return IsPayValid;

        // * Buscar si hay un RTN en la base de datos
        int idCostomerToUse = 0;
        // A zero RTN selects the configured default customer. Any other value is used directly as
        // the Costumers primary key in the lookup that follows, so the number sent must match a
        // customer id.
        if (request.costumerRTN == 0) //* * Si no envio el rtn del cliente se envia el cliente default
            idCostomerToUse = Common.Configuration.DefaultCostumerRtn;
        else
            idCostomerToUse = request.costumerRTN;

        Costumers costumer = await _unitOfWork.Repository<Costumers>().GetByIdAsync(idCostomerToUse);

        Response isValidCoustumer = _invoiceDomain.verifyCostumer(costumer);

        if (!String.IsNullOrEmpty(isValidCoustumer.Message))
            return isValidCoustumer;

        // * Obtenemos los Puntos de emision y CAI del cliente
        PointOfSale posPoint = await _unitOfWork.Repository<PointOfSale>().GetByIdAsync(user.PointOfSaleId);

        Response isValidPointOfSale = _invoiceDomain.isPointOfSaleValid(posPoint);

        if (!String.IsNullOrEmpty(isValidPointOfSale.Message))
            return isValidPointOfSale;

        InvoiceCorrelative correlative = await _unitOfWork.Repository<InvoiceCorrelative>()
        .GetByIdAsync(user.CorrelativeId);

        Response isValidcorrelative = _invoiceDomain.isCorrelativeValid(correlative);

        if (!String.IsNullOrEmpty(isValidcorrelative.Message))
            return isValidcorrelative;

        // * Obtenemos el actual correlativo
        string sarCorrelativePrefix = _invoiceDomain.GetSarCorrelativeInvoiceWithPrefix(correlative.ActualCorrelative + 1);

        // The prefix is built for the next number without advancing the counter. With
        // ActualCorrelative 41, the prefix is for 42, the invoice is stored as 42, and the counter
        // is set to 42 only after the invoice entity is staged. An empty prefix aborts the sale.
        if (String.IsNullOrEmpty(sarCorrelativePrefix))
            return new Response { Message = "Hay un error con el correlativo" };

        // * Procedemos a la parte del Descuento
        List<DiscountDetail> DiscountDetailList = new List<DiscountDetail>();

        // * Lista de lineas de factura
        List<InvoiceLine> invoiceLines = new List<InvoiceLine>();

        // * Lista de productos a retornar
        List<ProductRequestDTO> ProductBackList = new List<ProductRequestDTO>();

        // Sum of every line's discount amount. It is stored on the invoice and later added back
        // into TotalSale on the printed response.
        decimal totalInvoiceDiscount = 0;

        // Warehouse-wide discounts are loaded once and reused for every line. Product-specific
        // discounts are queried per line inside GetActualDiscount.
        var GlobalDiscountSpec = new GetAllGlobalDiscounts(user.WareHouseId);

        IReadOnlyList<Discount> GlobalDiscounts = await _unitOfWork.Repository<Discount>()
                                                    .GetAllWithSpec(GlobalDiscountSpec);

        // For each requested item: load the product, check stock, resolve any discount, build the
        // invoice line, reduce stock, and remember what the inventory movement after the loop will
        // need.
        foreach (ProductRequestDTO item in request.productsList)
        {
            // * Obtenemos el producto en base de datos
            Products product = await _unitOfWork.Repository<Products>().GetByIdAsync(item.id);

            // * Valido que el producto sea valido 
            if (product == null)
                return new Response { Message = "No se pudo encontrar el producto " + item.id };

            // * Verificar que haya suficiente inventario del local y el producto que se facturara no sea un servicio.
            if (item.quantity > product.ActualInventary && wareHouse.HasInventoryActive && !product.IsAService)
                return new Response { Message = "El producto " + product.Name + "Solo cuenta con " +
                product.ActualInventary + " unidades en Stock y usted esta solicitando " + item.quantity };

            // Starts at the list price and is replaced only when a discount applies. It becomes
            // the unit price stored on the invoice line.
            decimal productPriceWithDiscount = product.Price;

            // * En este coso validaremos si tiene algun descuento

            decimal totalDiscount = 0;

            // item.discount is the percentage the caller asks for. It must equal a discount's
            // DiscountAssigned for GetActualDiscount to pick that discount. Zero or negative skips
            // all discount handling.
            if (item.discount > 0)
            {
                // * Obtenemos los descuentos por producto
                Discount actualDiscount = await GetActualDiscount(item.id,
                user.WareHouseId, GlobalDiscounts.ToList(), item.discount, item.quantity);

                // * Verificamos que el descuento este activo y si puede aplicarse a la cantidad de productos.
                Response hasActualDiscount = _invoiceDomain.VerifyDiscount(actualDiscount, product, item);

                // A discount the domain rejects stops the whole sale, not only this line.
                if (!String.IsNullOrEmpty(hasActualDiscount.Message))
                    return hasActualDiscount;

                // * Creamos la factura detalle
                DiscountDetail newDetail = new DiscountDetail(actualDiscount, product, item);

                // * Asignamos la factura a la lista
                DiscountDetailList.Add(newDetail);

                // * Se le suma la cantidad que se asignara el producto al descuento
                actualDiscount.ActualQuantity = actualDiscount.ActualQuantity + item.quantity;

                // * Actualizamos el descuento
                _unitOfWork.Repository<Discount>().UpdateEntity(actualDiscount);

                // Example: price 100, quantity 3, DiscountAssigned 10. The invoice discount grows
                // by 300 * 10 / 100 = 30, the unit price becomes 100 - 10 = 90, and the line
                // discount is 30.
                totalInvoiceDiscount = totalInvoiceDiscount + (item.quantity * product.Price)
                * actualDiscount.DiscountAssigned / 100;

                // Reduced by the per-unit share of the percentage. The line therefore carries a
                // discounted unit price.
                productPriceWithDiscount = (product.Price - ((product.Price * actualDiscount.DiscountAssigned) / 100));

                // The whole line's discount amount, not per unit. In the example above it is 30
                // for three units.
                totalDiscount = (item.quantity * product.Price * (actualDiscount.DiscountAssigned) / 100);
            }

            // The tax type's Rate is read now and passed into the line together with the product's
            // current purchase price.
            TaxTypes taxType = await _unitOfWork.Repository<TaxTypes>().GetByIdAsync(product.TaxTypesId);

            // * Creamos la linea de la factura
            InvoiceLine line = new InvoiceLine(
             productId: product.Id,
             productName: product.Name,
             quantity: item.quantity,
             price: productPriceWithDiscount,
             taxType: product.TaxTypesId,
             taxRate: taxType.Rate,
             costPrice: product.PurcharsePrice,
             discount: totalDiscount);

            // * Si el local cuenta con Inventario disminuimos del inventario
            if (wareHouse.HasInventoryActive && !product.IsAService)
            {
                // Subtraction applies only to tracked, non-service stock. The earlier stock check
                // ran under the same two conditions, so quantities above ActualInventary never
                // reach here for tracked products.
                product.ActualInventary = product.ActualInventary - item.quantity;
                _unitOfWork.Repository<Products>().UpdateEntity(product);
            }

            // Only items that passed every check become lines. An item that fails returns before
            // this point.
            invoiceLines.Add(line);

            // * Llenamos la lista de los productos con la informacion
            ProductBackList.Add(new ProductRequestDTO
            {
                id = product.Id,
                quantity = item.quantity,
                purcharsePrice = product.PurcharsePrice,
                isAService = product.IsAService
            });
        }

        // * Generamos el nombre de la factura

        string InvoiceName = GenerateInvoiceName(correlative, sarCorrelativePrefix);

        // * Obtenemos el metodo de pago

        string PayMethod = GetPayMethod(request.invoicePayDetail, payTypeList.ToList());

        // * Obtenemos las zona Horaria
        TimeZoneInfo localZone = TimeZoneInfo.FindSystemTimeZoneById("Central America Standard Time");

        // Built with ActualCorrelative + 1, the same number the SAR prefix was computed for, so
        // the name and the stored correlative agree.
        Invoice invoice = new Invoice(
            correlative: correlative.ActualCorrelative + 1,
            correlativeId: correlative.Id,
            sarNumber: sarCorrelativePrefix,
            costumerId: costumer.Id, name: InvoiceName,
            invoiceLines: invoiceLines, wareHouseId: user.WareHouseId,
            discount: totalInvoiceDiscount,
            PayMetodh: PayMethod, observations: request.observations,
            tzi: localZone,
            invoiceDate: request.InvoiceDate,
            userId: user.UserId,
            isSarLegalCorrelative: correlative.isSarLegalCorrelative);

        // Staged, not saved. The invoice, stock, discount usage and correlative changes are
        // written together by the first Complete below.
        _unitOfWork.Repository<Invoice>().AddEntity(invoice);

        // Advanced only after the invoice is staged, so a failed check earlier never moves the
        // counter.
        correlative.ActualCorrelative = correlative.ActualCorrelative + 1;

        _unitOfWork.Repository<InvoiceCorrelative>().UpdateEntity(correlative);

        // * Guardamos los movimientos a inventario de los productos

        if (wareHouse.HasInventoryActive)
        {
            // Service items are skipped because their stock was never reduced. Each movement uses
            // the purchase price captured in ProductBackList during the loop.
            foreach (ProductRequestDTO item in ProductBackList.Where(x => !x.isAService))
            {
                // * Creamos los valores y el objeto para guardar el tipo de movimiento en Inventario
                string description = "Nueva venta Fact.N" + invoice.Name;

                InventoryTransaccionDTO newInvoice = new InventoryTransaccionDTO(
                    productId: item.id,
                    price: item.purcharsePrice,
                    type: InventaryTypes.DebitType,
                    debit: item.quantity,
                    credit: 0,
                    name: InventoryTransaccions.Sale,
                    description: description
                );

                // Movements are created before the first Complete, alongside the other staged sale
                // changes.
                await _inventaryService.CreateInventoryTransaccion(newInvoice, false);
            }
        }

        // The payment and discount detail rows below read invoice.Id, so they are staged only
        // after this save.
        int resultCompleteTransaction = await _unitOfWork.Complete();

        // A zero row count is treated as failure. Nothing after this point runs.
        if (resultCompleteTransaction <= 0)
            return new Response { Message = "Errores graves al tratar de actualizar los datos" };

        // Only positive payment amounts produce PayInvoiceDetail rows. A payment whose id is not
        // in the enterprise's pay type list is skipped without error.
        foreach (invoicePayDetailDTO item in request.invoicePayDetail.ToList().Where(x => x.total > 0))
        {
            PayTypeEnterprise? PayType = payTypeList.FirstOrDefault(x => x.Id == item.id);
            if (PayType != null)
            {
                PayInvoiceDetail payDetailInvoice = new PayInvoiceDetail(payDetail: item,
                name: invoice.Name,
                invoiceId: invoice.Id, payMethod: PayType.Name,
                userId: user.UserId,
                notes: "Nueva Venta",
                wareHouseId: wareHouse.Id);

                _unitOfWork.Repository<PayInvoiceDetail>().AddEntity(payDetailInvoice);
            }
        }

        // DiscountDetail rows were created in the loop before the invoice had an id. They are
        // linked here, now that the first save has run.
        foreach (DiscountDetail detail in DiscountDetailList)
        {
            detail.InvoiceId = invoice.Id;
            _unitOfWork.Repository<DiscountDetail>().AddEntity(detail);
        }

        int resultSaveInvoice = await _unitOfWork.Complete();

        // A second save that writes nothing is expected when no payment was positive and no
        // discount applied. It counts as a failure only when at least one positive payment should
        // have been written.
        if (resultSaveInvoice <= 0 && request.invoicePayDetail.Any(x => x.total > 0))
        {
            _unitOfWork.Rollback();
            return new Response { Message = "No se pudo guardar la transaccion Error grave" };
        }

        // A new invoice is never flagged as a reprint, so the printed payload shows IsReprint
        // false.
        bool IsReprint = false;

        var loggerMessage = $"Creo la factura # {invoice.SarNumber}";

        var loggerDTO = new Logger.LoggerDTO(loggerMessage, 243, user.Name,
        "Invoice", "Invoice", user.WareHouseId);

        // The audit entry is written after both saves, before the response is built.
        await _logger.CreateLogerTransaccion(loggerDTO);

        // * Obtenemos la respuesta para el front
        Response responseFront = await GetInvoiceResponse(invoice, correlative, costumer,
        invoiceLines.ToList(), wareHouse, IsReprint, request);

        // On success the Response comes straight from GetInvoiceResponse, so its Message may hold
        // the encoded print payload rather than an error.
        return responseFront;
    }

    // * Obtengo el descuento que se asigno al producto
    private async Task<Discount> GetActualDiscount(int productId, int warehouseId,
     List<Discount> DiscountList, decimal discountAssigned, int QuantityDiscounts)
    {
        // Warehouse-wide discounts are tried in list order, and the first match is returned. A
        // match needs the same percentage plus one of three rules: unrestricted global, inside its
        // date range today, or quantity still available. Example for the quantity rule:
        // ActualQuantity 8 and MaxQuantities 10 accept a request for 2 (8 + 2 = 10) but not 3.
        foreach (Discount item in DiscountList)
        {
            // * Verificamos que el descuento sea Global
            if (item.IsGlobalDiscount && !item.HasQuantityRestriccion && !item.HasDateRestriccion
                && item.DiscountAssigned == discountAssigned)
                return item;

            // * Verificamos que el descuento tenga restricion de fecha que este vigente la fecha
            if (item.HasDateRestriccion
                && item.InitialDate <= DateTime.Today && item.FinalDate >= DateTime.Today
                && item.DiscountAssigned == discountAssigned)
                return item;

            // * Verificamos que el descuento tenga descuentos restantes.
            if (item.HasQuantityRestriccion
              && item.ActualQuantity + QuantityDiscounts <= item.MaxQuantities
              && item.DiscountAssigned == discountAssigned)
                return item;
        }
        // * Probamos obtener por producto
        var GetDiscountByProductIdSpec = new GetDiscountByProductId(warehouseId, productId);

        // Reached only when no warehouse-wide discount matched. The product-specific lookup
        // ignores the requested percentage and may return null.
        Discount? actualDiscount = await _unitOfWork.Repository<Discount>()
        .GetByIdWithSpec(GetDiscountByProductIdSpec);

        return actualDiscount;
    }


    //  * Obtenemos el nombre de la factura
    public string GenerateInvoiceName(InvoiceCorrelative invoiceCorrelative, string sarName)
    {

        // * Generamos el nombre

        string InvoiceName = $"{invoiceCorrelative.Establecimiento}-{invoiceCorrelative.PuntoEmision}-{invoiceCorrelative.TipoDocumento}-{sarName}";

        // Joins the correlative's three codes and the SAR number with dashes. For example, 001,
        // 002, 01 and 00000042 give 001-002-01-00000042.
        return InvoiceName;

    }

    /// <summary>
    /// Builds the print payload: four JSON documents (invoice header, lines, print configuration,
    /// label) joined by "|", then compressed and Base64 encoded by GetCodifiedInvoice. The invoice
    /// branch wins when both flags are set. With neither branch taken, the result is an empty
    /// string.
    /// </summary>
    public string GenerateJsonInformation(InvoiceResponseDTO response, WareHouse wareHouse, bool IsReprint, bool isAInvoice, bool isAEtiqueta, BarcodeWriterOwn barcode)
    {
        // The non-short-circuit & evaluates both booleans, but the outcome is the same as &&.
        // Printing happens only when the warehouse enables automatic printing and the caller asks
        // for an invoice.
        if (wareHouse.HasAutomaticPrint & isAInvoice)
        {
            // An empty label object still fills the fourth segment, so both branches produce the
            // same four-part layout.
            BarcodeWriterOwn etiquecta = new BarcodeWriterOwn("","","","",0,0,0);

            // Carries the warehouse printer name and money symbol into the third segment.
            Configuracion configuration = new Configuracion(wareHouse.PrintName, wareHouse.MoneySymbol);

            InvoiceResponse invoiceResponse = new InvoiceResponse
            {
                EmpresaNombre = response.EmpresaNombre,
                EmpresaNombreComercial = response.EmpresaNombreComercial,
                EmpresaCorreo = response.EmpresaCorreo,
                EmpresaTelefono = response.EmpresaTelefono,
                EmpresaDireccion = response.EmpresaDireccion,
                FechaEmision = response.FechaEmision,
                TerminoPago = response.TerminoPago,
                FacturaNumero = response.FacturaNumero,
                FacturaCAI = response.FacturaCAI,
                FechaInicialCAI = response.FechaInicialCAI,
                FechaLimiteCAI = response.FechaLimiteCAI,
                RangoAutorizadoInicial = response.RangoAutorizadoInicial,
                RangoAutorizadoFinal = response.RangoAutorizadoFinal,
                NombreCliente = response.NombreCliente,
                RTN = response.RTN,
                DireccionCliente = response.DireccionCliente,
                RTNCliente = response.RTNCliente,
                ImporteExento = response.ImporteExento,
                ImporteExonerado = response.ImporteExonerado,
                ImporteISV15 = response.ImporteISV15,
                ImporteISV18 = response.ImporteISV18,
                SubTotal = response.SubTotal,
                ImpuestoISV15 = response.ImpuestoISV15,
                ImpuestoISV18 = response.ImpuestoISV18,
                TotalPago = response.TotalPago,
                Discount = response.Discount,
                TotalSale = response.TotalSale,
                isActive = response.isActive,
                CantidadEnLetras = response.CantidadEnLetras,
                IsReprint = (IsReprint && !wareHouse.AllowReprint),
                isLegalSarCorrelative = response.isSarLegalCorrelative,
                isAEtiqueta = false,
            };


            // Segment order is header, lines, configuration, label. Whatever splits the payload on
            // "|" depends on this order.
            string responseToEncoded = JsonConvert.SerializeObject(invoiceResponse)
             + "|" + JsonConvert.SerializeObject(response.LineasFactura) + "|"
             + JsonConvert.SerializeObject(configuration) + "|" + JsonConvert.SerializeObject(etiquecta);

            return GetCodifiedInvoice(responseToEncoded);
        }

        if (isAEtiqueta)
        {
            // Copies the caller's barcode settings into a fresh object for the fourth segment.
            BarcodeWriterOwn etiquecta = new BarcodeWriterOwn(barcode.Code,barcode.Price, barcode.Name, barcode.PrinterName, barcode.CopyQuantity, barcode.Width, barcode.Height);

            Configuracion configuration = new Configuracion("", "");

            // For labels the header segment is an otherwise default InvoiceResponse whose only set
            // field is isAEtiqueta. The lines segment is still taken from the response argument.
            InvoiceResponse invoiceResponse = new InvoiceResponse
            {
                isAEtiqueta = true,
            };

            string responseToEncoded = JsonConvert.SerializeObject(invoiceResponse)
             + "|" + JsonConvert.SerializeObject(response.LineasFactura) + "|"
             + JsonConvert.SerializeObject(configuration) + "|" + JsonConvert.SerializeObject(etiquecta);

            return GetCodifiedInvoice(responseToEncoded);
        }
        
        // Reached when the warehouse has no automatic printing and no label was requested. Callers
        // then receive an empty string in place of a payload.
        return string.Empty;
    }

    /// <summary>
    /// Turns a saved invoice into the InvoiceResponseDTO shown to the front end. It fills header
    /// fields from the warehouse, correlative and customer, totals taxes from the lines, then
    /// optionally mails the invoice and optionally adds the encoded print payload.
    /// </summary>
    private async Task<Response> GetInvoiceResponse(Invoice invoice, InvoiceCorrelative correlative,
     Costumers costumer, List<InvoiceLine> lines, WareHouse wareHouse, bool IsReprint, InvoiceRequest request)
    {
        string RTN;

        // RTNs of six characters or fewer are printed as "0". For example, "12345" becomes "0",
        // while a full-length RTN is kept.
        if (costumer.RTN.Length <= 6)
            RTN = "0";
        else
            RTN = costumer.RTN;

        InvoiceResponseDTO response = new InvoiceResponseDTO();


        response.EmpresaNombre = wareHouse.Name;
        response.EmpresaNombreComercial = wareHouse.ComercialName;
        response.RTN = wareHouse.RTN;
        response.EmpresaCorreo = wareHouse.Email;
        response.EmpresaTelefono = wareHouse.Cellphone;
        response.EmpresaDireccion = wareHouse.Adress;
        // Formatting to a short date string and parsing it back drops the time of day.
        response.FechaEmision = Convert.ToDateTime(invoice.UpdateDate.ToShortDateString());
        response.TerminoPago = invoice.InvoiceTermOfPay;
        // Non-legal correlatives show only the last eight characters of the name. For example,
        // 001-002-01-00000042 becomes 00000042. The name needs at least eight characters for
        // Substring.
        response.FacturaNumero = invoice.isSarLegalCorrelative ? invoice.Name : invoice
        .Name.Substring(invoice.Name.Length - 8, 8);
        // The CAI is shown only for legal correlatives. Otherwise "N/A" is printed.
        response.FacturaCAI = invoice.isSarLegalCorrelative ? correlative.CAI : "N/A";
        // The CAI dates are filled in either case. The HTML rendering shows them only for legal
        // correlatives.
        response.FechaInicialCAI = correlative.InitialDate.ToShortDateString();
        response.FechaLimiteCAI = correlative.FinalDate.ToShortDateString();
        // The authorised range is shortened to its last eight characters under the same rule as
        // the invoice number.
        response.RangoAutorizadoInicial = invoice.isSarLegalCorrelative ? correlative.completeInitialCorrelative : correlative
        .completeInitialCorrelative.Substring(correlative.completeInitialCorrelative.Length - 8, 8);
        response.RangoAutorizadoFinal = invoice.isSarLegalCorrelative ? correlative.completeFinalCorrelative : correlative
        .completeFinalCorrelative.Substring(correlative.completeFinalCorrelative.Length - 8, 8);
        response.NombreCliente = costumer.Name;
        response.RTNCliente = RTN;
        response.DireccionCliente = costumer.Address;
        response.isActive = invoice.IsActive;

        // One tax type lookup per line; see GetInvoiceLineResponse.
        List<InvoiceLineResponseDTO> invoiceResponse = await GetInvoiceLineResponse(lines);

        response.LineasFactura = invoiceResponse;

        decimal totalISV15 = 0;
        decimal totalISV18 = 0;
        decimal totalExonerado = 0;
        decimal totalExento = 0;

        decimal importeExo = 0;
        decimal importeExoner = 0;
        decimal importeISV15 = 0;
        decimal importeISV18 = 0;


        // Each line falls into at most one bucket by tax name. A line whose name matches none of
        // the four still counts in SubTotal.
        foreach (InvoiceLineResponseDTO item in invoiceResponse)

        {
            if (item.NombreImpuesto == ISVNames.ISVExento)
            {
                totalExento = totalExento + item.TotalImpuesto;
                importeExo = importeExo + item.SubTotal;
            }

            if (item.NombreImpuesto == ISVNames.ISVExonerado)
            {
                totalExonerado = totalExonerado + item.TotalImpuesto;
                importeExoner = importeExoner + item.SubTotal;
            }

            if (item.NombreImpuesto == ISVNames.ISV15)
            {
                totalISV15 = totalISV15 + item.TotalImpuesto;
                importeISV15 = importeISV15 + item.SubTotal;
            }

            if (item.NombreImpuesto == ISVNames.ISV18)
            {
                totalISV18 = totalISV18 + item.TotalImpuesto;
                importeISV18 = importeISV18 + item.SubTotal;
            }

        }

        // The subtotal is over all lines, regardless of tax bucket.
        response.SubTotal = invoiceResponse.Sum(x => x.SubTotal);
        response.ImporteExento = importeExo;
        response.ImporteExonerado = importeExoner;
        response.ImporteISV15 = importeISV15;
        response.ImporteISV18 = importeISV18;
        response.ImpuestoISV15 = totalISV15;
        response.ImpuestoISV18 = totalISV18;
        // Example: SubTotal 1000, ISV15 tax 150 and ISV18 tax 0 give TotalPago 1150.
        response.TotalPago = response.SubTotal + totalISV15 + totalISV18;
        response.Discount = invoice.TotalDiscount;
        // TotalSale adds the invoice discount back onto the amount due. With a discount of 30, the
        // example above gives 1180.
        response.TotalSale = response.SubTotal + totalISV15 + totalISV18 + invoice.TotalDiscount;
        // The amount in words is produced from TotalPago, the amount due, not from TotalSale.
        response.CantidadEnLetras = Conversor.NumeroALetras(response.TotalPago);
        response.isSarLegalCorrelative = invoice.isSarLegalCorrelative;

        string Message = "";


        // An annulled invoice is refused before any HTML is built. A reprint of an annulled
        // invoice can still be printed when mail is not requested.
        if (request.SendMail)
        {
            if (invoice.Status == InvoiceStatus.Anulada)
                return new Response { Message = "La factura esta Anulada y no se puede enviar por correo" };

            // * Envio de Correo

            string emailMessage = GenerateHtmlInvoice(response, wareHouse);

            string subject = "Factura N. " + response.FacturaNumero;
            string toEmail = costumer.Email;
            string bodyMail = $"Adjunto encontrará nuestra Factura N.<strong> {response.FacturaNumero}</strong>.<br> \r\n                                 Muchas gracias por su preferencia <p></p> <p>{emailMessage}</p> El equipo de {response.EmpresaNombreComercial}";

            var mailDTO = new MailDTO();
            mailDTO.subject = subject;
            mailDTO.body = bodyMail;
            mailDTO.toEmail = toEmail;
            // The same HTML is used both inside the body and as the attachment content.
            mailDTO.Attachment = emailMessage;
            mailDTO.ContainsAttachment = true;
            mailDTO.AttachmentName = "FacNum: " + response.FacturaNumero;

            Response responseMail = new Response();

            // A mail exception is turned into a message, so an invoice that has already been saved
            // does not fail with an unhandled exception.
            try
            {
                responseMail = await _mailService.SendMail(mailDTO, wareHouse.Id);
            }
            catch (Exception ex)
            {
                responseMail.Message = ex.Message;
            }

            if (!String.IsNullOrEmpty(responseMail.Message))
                Message = responseMail.Message;
        }

        // Without printing, the reply is either the mail error or the success text. With printing,
        // Data holds the DTO and Message holds the encoded print payload, which is empty when the
        // warehouse has no automatic printing.
        if (!request.Print)
        {
            if (!String.IsNullOrEmpty(Message))
                return new Response { Message = Message };

            return new Response { Data = "El correo se envio de forma correcta" };
        }
        else
            return new Response { Data = response, Message = GenerateJsonInformation(response, wareHouse, IsReprint, true, false, new BarcodeWriterOwn()) };
    }

    /// <summary>
    /// Renders the invoice as a self-contained HTML page: an optional inline logo, header data, one
    /// table row per line, a totals table, and the CAI block and closing text only for legal
    /// correlatives.
    /// </summary>
    private string GenerateHtmlInvoice(InvoiceResponseDTO factura, WareHouse warehouse)
    {
        string LogoString = "";

        // The closing text and the "Fact." or "Rec." label both depend on whether the correlative
        // is legal.
        string disclaimer = factura.isSarLegalCorrelative ? "La factura es beneficio de todos,EXIJALA" : "";

        string TextFactOrTicket = factura.isSarLegalCorrelative ? "Fact. N." : "Rec. N.";

        // The logo bytes are embedded as a PNG data URI, so the mail needs no external image. An
        // empty array leaves the logo out.
        if (warehouse.Logo.Length > 0)
        {
            var base64 = Convert.ToBase64String(warehouse.Logo);
            LogoString = "<div style='text-align: center;'><img src='data:image/png;base64," + base64 + "' alt='Image'></div>";

        }

        string tablaProducto = "";

        foreach (InvoiceLineResponseDTO product in factura.LineasFactura)
        {

            // One row is appended per invoice line, in the order GetInvoiceLineResponse produced
            // them.
            tablaProducto = tablaProducto + $@"
        <tr>
            <td>{product.ProductoNombre}</td>
            <td>{product.Cantidad}</td>
            <td>{product.Precio}</td>
            <td>{product.Discount}</td>
            <td>{product.Total}</td>
        </tr>";
        }
        // The CAI, range and date lines appear only for legal correlatives. Otherwise the block is
        // an empty string.
        var CaiInfo = factura.isSarLegalCorrelative ? $@"
                        <p class='center'><strong>CAI:</strong> {factura.FacturaCAI}<br>
                        <strong>Rango autorizado inicial:</strong> {factura.RangoAutorizadoInicial}<br>
                        <strong>Rango autorizado final:</strong> {factura.RangoAutorizadoFinal}<br>
                        <strong>Fecha inicial CAI:</strong> {factura.FechaInicialCAI}<br>
                        <strong>Fecha límite CAI:</strong> {factura.FechaLimiteCAI}<br>" : "";

        // Inside this interpolated verbatim string, CSS braces are doubled to produce literal {
        // and }. Single braces are interpolation holes.
        string facturaContent = $@"
        <!DOCTYPE html>
    <html>
    <head>
        
        <style>
            body {{
                font-family: Arial, sans-serif;
                background-color: #F9F8F8;
            }}

               .content-border {{border: 1px dotted black;
                padding: 10px;
                margin: 10px;
            }}

            table {{
            width: 100%;
            margin: 20px 0;
            border-collapse: collapse;
            }}

            th, td {{
            border: 1px solid #ddd;
            padding: 8px;
            text-align: left;
            }}

            th {{
                        background-color: navy;
                        color: white;
            }}

            .center {{
                text-align: center;
            }}

            .right {{
                text-align: right;
            }}
            .rightTexto {{text-align: right;
            color: white;

            }}
            .blue-text {{
                color: #007bff;
            }}
        .fondo-color {{background-color: navy;
        }}
        </style>
    </head>
    <body>
<div class='content-border'>
         <br>          
        <p class='center'>
{LogoString}
<strong> {factura.EmpresaNombre}</strong><br>
        {factura.EmpresaNombreComercial}<br>
        {factura.RTN}<br>
        {factura.EmpresaTelefono}<br>
        Correo: {factura.EmpresaCorreo}<br>
        Dirección: {factura.EmpresaDireccion}
        </p>
                            <p><strong>Término:</strong> {factura.TerminoPago}<br>
                            <strong>{TextFactOrTicket}:</strong> {factura.FacturaNumero}<br>
                            <strong>Fecha:</strong> {factura.FechaEmision.ToShortDateString()}<br>
                            <strong>Cliente:</strong> {factura.NombreCliente}<br>
                            <strong>Dirección:</strong> {factura.DireccionCliente}<br>
                            <strong>RTN del cliente:</strong> {factura.RTNCliente}<br> 
                            <strong>No. Orden Exenta:<br>
                            No. Orden Exonerada:<br>
                            No. Reg. Sag.:</strong></p>
        
                            <h3>Detalle</h3>
        
                            <table>
                                <tr>
                                    <th>Item</th>
                                    <th>Cantidad</th>
                                    <th>Precio U</th>
                                    <th>Descuento U</th>
                                    <th>Total</th>
                                </tr>
                                {tablaProducto}
                            </table>
                            <table style='margin-left: auto; width: auto; font-size: 0.8em;'>
    <tr>
        <td style='line-height: 4px;'>Total venta L.</td>
        <td style='line-height: 4px;'>{factura.TotalSale.ToString("0.00")}</td>
    </tr>
    <tr>
        <td style='line-height: 4px;'>Descuentos L.</td>
        <td style='line-height: 4px;'>{factura.Discount.ToString("0.00")}</td>
    </tr>
    <tr>
        <td style='line-height: 4px;'>Importe exento L.</td>
        <td style='line-height: 4px;'>{factura.ImporteExento.ToString("0.00")}</td>
    </tr>
    <tr>
        <td style='line-height: 4px;'>Importe exonerado L.</td>
        <td style='line-height: 4px;'>{factura.ImporteExonerado.ToString("0.00")}</td>
    </tr>
    <tr>
        <td style='line-height: 4px;'>Importe 15% ISV  L.</td>
        <td style='line-height: 4px;'>{factura.ImporteISV15.ToString("0.00")}</td>
    </tr>
    <tr>
        <td style='line-height: 4px;'>Importe 18% ISV L.</td>
        <td style='line-height: 4px;'>{factura.ImporteISV18.ToString("0.00")}</td>
    </tr>
    <tr>
        <td style='line-height: 4px;'>Sub Total L.</td>
        <td style='line-height: 4px;'>{factura.SubTotal.ToString("0.00")}</td>
    </tr>
    <tr>
        <td style='line-height: 4px;'>15% ISV L.</td>
        <td style='line-height: 4px;'>{factura.ImpuestoISV15.ToString("0.00")}</td>
    </tr>
    <tr>
        <td style='line-height: 4px;'>18% ISV L.</td>
        <td style='line-height: 4px;'>{factura.ImpuestoISV18.ToString("0.00")}</td>
    </tr>
    <tr>
        <td style='line-height: 4px;'><strong>TOTAL A PAGAR L.</strong></td>
        <td style='line-height: 4px;'><strong>{factura.TotalPago.ToString("0.00")}</strong></td>
    </tr>
</table>
                        <p><strong>***{factura.CantidadEnLetras}***</strong></p>
                         {CaiInfo}
                        <strong><em>{disclaimer} </em></strong>
                        </p>
                    </div>
                    </body>
                    </html>
                    ";

        // The returned page is used both as mail body content and as the attachment.
        return facturaContent;

    }

    /// <summary>
    /// Maps invoice lines to response lines, one TaxTypes lookup per line. The output keeps the
    /// input order.
    /// </summary>
    private async Task<List<InvoiceLineResponseDTO>> GetInvoiceLineResponse(List<InvoiceLine> invoiceLine)
    {
        List<InvoiceLineResponseDTO> lines = new List<InvoiceLineResponseDTO>();

        foreach (InvoiceLine item in invoiceLine)
        {
            TaxTypes taxType = await _unitOfWork.Repository<TaxTypes>()
            .GetByIdAsync(item.TaxTypesId);

            InvoiceLineResponseDTO line = new InvoiceLineResponseDTO(item, taxType);

            lines.Add(line);
        }
        return lines;
    }

    /// <summary>
    /// Lists the warehouse's invoices, each with a per-pay-type total, for the token user. An
    /// invoice is listed only when its pay detail query returns a list.
    /// </summary>
    public async Task<Response> GetInvoiceListByUser(string userId)
    {
        UserPermisionDetail userPermision = GetUserPermisionDetail(userId);

        Response responseValidUser = _invoiceDomain.isUserValid(userPermision);

        if (!String.IsNullOrEmpty(responseValidUser.Message))
            return responseValidUser;

        Enterprise enterprise = await _unitOfWork.Repository<Enterprise>().GetByIdAsync(userPermision.EnterpriseId);

        Response isEnterpriseValid = _invoiceDomain.isEnterpriseValid(enterprise);

        if (!String.IsNullOrEmpty(isEnterpriseValid.Message))
            return isEnterpriseValid;

        // The window runs from 180 days before today to 180 days after. Invoices dated in the
        // future inside that span are included too.
        DateTime actualDate = DateTime.Now;

        // * Obtenemos las Facturas creadas del local
        var InvoicesByWarehouse = new GetInvoicesByWareHouseAdmin(
            wareHouseId: userPermision.WareHouseId,
            initial: actualDate.Date.AddDays(-180), // * Se añade un rango de facturas que corresponden a la mitad de un año
            final: actualDate.Date.AddDays(180));

        IReadOnlyList<Invoice> invoicesResult = await _unitOfWork.Repository<Invoice>()
        .GetAllWithSpec(InvoicesByWarehouse);

        if (!invoicesResult.Any())
            return new Response { Message = "No hay facturas creadas" };

        List<InvoiceListResponseDTO> list = new List<InvoiceListResponseDTO>();

        // * obtenemos el pay type por empresa
        List<PayTypeResponse> payEnterpriseTypes = await _enterpriseService.GetPayTypes(userPermision.EnterpriseId);

        // A null pay type list aborts the listing. An empty list lets invoices through with no
        // per-type totals.
        if (payEnterpriseTypes == null)
            return new Response
            {
                Message = "Ha ocurrido un error, favor recarge la pagina"
            };

        // * Sacamos la lista de las facturas y recorremos cada una
        // !Este bloque de codigo es pesado para La consulta al sql
        string createdBy = userPermision.Name;

        // Each invoice issues one pay detail query. The cost grows with the number of invoices in
        // the window.
        foreach (Invoice item in invoicesResult)
        {
            // * Obtenemos el detalle de la factura
            GetPayTypeByInvoice payDetailSpec = new GetPayTypeByInvoice(item.Id);

            IReadOnlyList<PayInvoiceDetail> payInvoiceDetail = await _unitOfWork
                                                .Repository<PayInvoiceDetail>()
                                                .GetAllWithSpec(payDetailSpec);

            if (payInvoiceDetail != null)
            {

                List<PayTypeResponse> payInformation = new List<PayTypeResponse>();

                foreach (PayTypeResponse Pay in payEnterpriseTypes)
                {

                    // Where never yields null, and Sum over no matches is 0. Every enterprise pay
                    // type therefore appears for every invoice, many with a zero total.
                    var totalEnterprisePay = payInvoiceDetail.Where(x => x.PayTypeEnterpriseId == Pay.id);

                    decimal sumValue = 0;

                    if (totalEnterprisePay != null)
                    {
                        sumValue = totalEnterprisePay.Sum(x => x.Total);
                    }

                    payInformation.Add(new PayTypeResponse
                    {
                        name = Pay.name,
                        id = Pay.id,
                        Type = Pay.Type,
                        total = sumValue,
                        Description = Pay.Description,
                    });
                }

                // ! Se envia la respuesta a la lista
                list.Add(new InvoiceListResponseDTO(item, payInvoiceDetail.ToList(), list: payInformation, createdBy: createdBy));
            }
        }

        // * Genera un reporte  solo con el mes Actual

        if (list.Any())
        {
            string message = $"Obtuvo todo el listado de las facturas del mes N. {DateTime.Now.Month}";

            var loggerDTO = new Logger.LoggerDTO(message, 156, userPermision.Name,
                "Invoice", "Invoice", userPermision.WareHouseId);

            await _logger.CreateLogerTransaccion(loggerDTO);

            // Results are ordered by sarNumber, highest first.
            return new Response { Data = list.OrderByDescending(x => x.sarNumber) };

        }
        // Reached only when every invoice's pay detail query returned null.
        return new Response { Message = "No hay ninguna factura creada" };
    }

    /// <summary>
    /// Rebuilds the response for an existing invoice in the user's warehouse and marks it as a
    /// reprint. printInvoice and sendMail decide whether a print payload is added and whether a
    /// mail is sent.
    /// </summary>
    public async Task<Response> GetInvoiceById(string userId, int invoiceId, bool printInvoice, bool sendMail)
    {

        UserPermisionDetail userPermisions = GetUserPermisionDetail(userId);

        Response userValidResponse = _invoiceDomain.isUserValid(userPermisions);

        if (!String.IsNullOrEmpty(userValidResponse.Message))
            return userValidResponse;

        // * Obtenemos la empresa y el Warehouse
        Enterprise enterprise = await _unitOfWork.Repository<Enterprise>().GetByIdAsync(userPermisions.EnterpriseId);

        WareHouse wareHouse = await _unitOfWork.Repository<WareHouse>().GetByIdAsync(userPermisions.WareHouseId);

        // Checks the enterprise and warehouse together, so a warehouse outside the user's
        // enterprise is rejected.
        Response warehousesResponse = _invoiceDomain.VerifyWareHouseWithEnterprise(enterprise, wareHouse);

        if (!String.IsNullOrEmpty(warehousesResponse.Message))
            return warehousesResponse;

        // * Comprobamos la correlatividad actual; el CAI de la reimpresion es el del correlativo de la factura
        InvoiceCorrelative correlative = await _unitOfWork.Repository<InvoiceCorrelative>().GetByIdAsync(userPermisions.CorrelativeId);

        // The user's current correlative must still pass validation even though the response is
        // built from the invoice's own correlative.
        Response responeseCorrelative = _invoiceDomain.isCorrelativeValid(correlative);

        if (!String.IsNullOrEmpty(responeseCorrelative.Message))
            return responeseCorrelative;

        // * Buscamos la factura
        GetByIdAndWareHouse getByIdAndWareHouse = new GetByIdAndWareHouse(invoiceId, wareHouse.Id);

        // The lookup is constrained to the user's warehouse, so invoices from other warehouses
        // report as not found.
        Invoice invoice = await _unitOfWork.Repository<Invoice>().GetByIdWithSpec(getByIdAndWareHouse);

        if (invoice == null)
            return new Response { Message = "No se pudo encontrar la factura buscada" };

        // Passed through to the print payload. There it shows as a reprint only when the warehouse
        // does not allow reprints.
        bool isReprint = true;

        // Only the two flags are set. GetInvoiceResponse reads no other request fields.
        InvoiceRequest invoiceRequest = new InvoiceRequest();
        invoiceRequest.SendMail = sendMail;
        invoiceRequest.Print = printInvoice;

        var loggerMessage = $"Reimprimio la factura # {invoice.SarNumber}";

        var loggerDTO = new Logger.LoggerDTO(loggerMessage, 156, userPermisions.Name,
        "Invoice", "Invoice", userPermisions.WareHouseId);

        // The reprint is logged before the response is built. A later mail error still leaves the
        // log entry.
        await _logger.CreateLogerTransaccion(loggerDTO);

        // Uses the invoice's own customer, lines and correlative rather than the current ones, so
        // the output matches what was sold.
        Response responseInvoiceResponse = await GetInvoiceResponse(invoice,
         await _unitOfWork.Repository<InvoiceCorrelative>().GetByIdAsync(invoice.InvoiceCorrelativeId), invoice.Costumer,
         invoice.InvoiceLines.ToList(), wareHouse, isReprint, invoiceRequest);

        // The Response comes straight from GetInvoiceResponse. When printing, its Message holds
        // the encoded payload.
        return responseInvoiceResponse;
    }

    /// <summary>
    /// Annuls an invoice in the admin's own warehouse. When the warehouse tracks inventory, sold
    /// quantities are returned to stock, a weighted purchase cost is recomputed, and a credit
    /// movement is recorded for each returned product.
    /// </summary>
    public async Task<Response> CancelInvoice(string userId, int invoiceId)
    {
        // * Validamos que el Usuario exista


        UserPermisionDetail userPermisions = _comomService.GetUserPermisionDetail(userId);

        Response userValidResponse = _invoiceDomain.isUserValid(userPermisions);

        if (!String.IsNullOrEmpty(userValidResponse.Message))
            return userValidResponse;


        // Only the super admin and admin roles returned by the common service may cancel.
        Response validAdminResponse = _comomService.VerifyIfUserHasThisAccess(_comomService.GetSuperAdminAndAdminRole(), userPermisions.Role);

        if (!String.IsNullOrEmpty(validAdminResponse.Message))
            return validAdminResponse;

        // * Obtenemos los datos del local
        Enterprise enterprise = await _unitOfWork.Repository<Enterprise>().GetByIdAsync(userPermisions.EnterpriseId);

        WareHouse wareHouse = await _unitOfWork.Repository<WareHouse>().GetByIdAsync(userPermisions.WareHouseId);

        Response warehousesResponse = _invoiceDomain.VerifyWareHouseWithEnterprise(enterprise, wareHouse);

        if (!String.IsNullOrEmpty(warehousesResponse.Message))
            return warehousesResponse;

        // * Buscamos la factura
        GetByIdAndWareHouse getByIdAndWareHouse = new GetByIdAndWareHouse(invoiceId, wareHouse.Id);

        Invoice invoice = await _unitOfWork.Repository<Invoice>().GetByIdWithSpec(getByIdAndWareHouse);

        if (invoice == null)
            return new Response { Message = "No se pudo encontrar la factura buscada" };

        // An invoice that is already inactive is refused, so stock is never returned twice for the
        // same invoice.
        if (invoice.IsActive == false)
            return new Response { Message = "La factura ya se encuentra anulada" };

        // * Actualizamos la factura pasando el campo de activo a falso

        invoice.IsActive = false;
        // Both flags change together. GetInvoiceResponse checks Status to refuse mailing annulled
        // invoices.
        invoice.Status = InvoiceStatus.Anulada;

        _unitOfWork.Repository<Invoice>().UpdateEntity(invoice);

        var loggerMessage = $"Anulo la Factura # {invoice.SarNumber}";

        var loggerDTO = new Logger.LoggerDTO(loggerMessage, 828, userPermisions.Name,
        "Invoice", "Invoice", userPermisions.WareHouseId);

        await _logger.CreateLogerTransaccion(loggerDTO);


        // * Recorremos las lineas de factura y regresamos al inventario
        // * Tambien se actualiza el costo

        if (wareHouse.HasInventoryActive)
        {
            // Walks the invoice's stored lines, so the cost used is the purchase price captured at
            // sale time, not today's.
            foreach (InvoiceLine item in invoice.InvoiceLines)
            {
                Products product = await _unitOfWork.Repository<Products>().GetByIdAsync(item.ProductId);

                // Deleted products and services are skipped and get no stock or movement.
                if (product != null && !product.IsAService)
                {
                    decimal TotalSumInventory = product.ActualInventary * product.PurcharsePrice;
                    decimal SumInvoiceProducts = item.CostPrice * item.Quantity;
                    int sumCantidades = product.ActualInventary + item.Quantity;

                    // Weighted average of stock on hand and returned units. For example, 10 on
                    // hand at 5 plus 2 returned at 6 gives (50 + 12) / 12, about 5.17.
                    decimal newCost = (TotalSumInventory + SumInvoiceProducts) / sumCantidades;

                    product.ActualInventary = sumCantidades;
                    product.PurcharsePrice = newCost;
                    // * Creamos los valores y el objeto para guardar el tipo de movimiento en Inventario
                    string description = "Anulacion de Factura" + invoice.Name;

                    InventoryTransaccionDTO newInvoice = new InventoryTransaccionDTO(
                        productId: item.ProductId,
                        price: item.CostPrice,
                        type: InventaryTypes.CreditType,
                        debit: 0,
                        credit: item.Quantity,
                        name: InventoryTransaccions.InvoiceRevert,
                        description: description
                    );

                    // The credit movement uses the line's stored cost price and quantity.
                    await _inventaryService.CreateInventoryTransaccion(newInvoice, false);

                    // The product update is staged and saved with the invoice status change by the
                    // single Complete below.
                    _unitOfWork.Repository<Products>().UpdateEntity(product);
                }
            }
        }

        // The annulment, stock and cost changes are written together here. A zero row count is
        // reported as a failure.
        int transaction = await _unitOfWork.Complete();

        if (transaction <= 0)
            return new Response { Message = "No se pudo guardar la operación" };

        // * Retornamos la factura anulada

        return new Response { Data = invoice };
    }

    /// <summary>
    /// Builds an invoice list plus per-pay-name totals for a date range, scoped by role. Ordinary
    /// users see only their own sales. Administrators can filter users in their own warehouse.
    /// Every other allowed role can also filter by warehouse.
    /// </summary>
    public async Task<Response> GetInvoicesReport(InvoiceReportRequest request)
    {
        // * Obtenemos informacion del Usuario que hace este request
        UserPermisionDetail userPermisions = GetUserPermisionDetail(request.userId);

        Response responseUser = _invoiceDomain.isUserValid(userPermisions);

        if (!String.IsNullOrEmpty(responseUser.Message))
            return responseUser;

        // * Validar request

        Response validateRequest = _invoiceDomain.ValidateRequestForInvoiceReport(request);

        if (!String.IsNullOrEmpty(validateRequest.Message))
            return validateRequest;

        // * lista para filtrar por warehouse
        List<int> wareHouseList = new List<int>();

        // * Lista para ver cuanto total de cada forma de pago
        List<PayReportDTO> payReport = new List<PayReportDTO>();

        // * Lista del reporte de pagos retornar
        List<PayReportDTO> payReturnReport = new List<PayReportDTO>();

        var loggerMessage = $"Genero un reporte de Facturas del   {request.initialDate} al {request.finalDate}";

        var loggerDTO = new Logger.LoggerDTO(loggerMessage, 887, userPermisions.Name,
        "Invoice", "Invoice", userPermisions.WareHouseId);

        await _logger.CreateLogerTransaccion(loggerDTO);

        // * Verificar rol del usuario
        if (userPermisions.Role != Roles.SuperAdmin && userPermisions.Role != Roles.Administrador)
        {
            // * Trae el Listado de las facturas hechas en una fecha e inserta en una lista en particular
            List<InvoiceListResponseDTO> listInvoices = await GetInvoiceListByUser(request.initialDate,
            request.finalDate, true, userPermisions, userPermisions.UserId, userPermisions.WareHouseId, userPermisions);

            // Finding no invoices is not a failure: the message is set but the report data is
            // still returned.
            string errorMessageInvoice = listInvoices.Any() ? string.Empty : "No se encontraron facturas para este usuario";

            List<PayReportDTO> reportPayOwner = await GetPayByUserAndWareHouse(userPermisions, userPermisions.WareHouseId, request.initialDate, request.finalDate);

            // Payments are merged by pay name. Each total is the sum for that name, and payType is
            // taken from the first entry. For example, Cash 100 and Cash 50 become one Cash entry
            // of 150.
            payReturnReport = reportPayOwner.GroupBy(p => p.payName)
            .Select(g => new PayReportDTO
            {
                payName = g.Key,
                total = g.Sum(x => x.total),
                payType = g.First().payType
            })
            .ToList();

            InvoiceReport newReportUser = new InvoiceReport
            {
                Pays = payReturnReport,
                Invoices = listInvoices
            };

            // The Response carries both a message and data. Callers see the message only when no
            // invoices were found.
            return new Response { Message = errorMessageInvoice, Data = newReportUser };

        }
        string ErrorMessage = string.Empty;

        // * Contiene un lstado de todas las facturas que se muestran en el reporte.

        List<InvoiceListResponseDTO> InvoiceReportList = new List<InvoiceListResponseDTO>();

        // * Si es un admin
        if (userPermisions.Role == Roles.Administrador)
        {
            // * Validar el filtro de usuario.
            List<UserPermisionDetail> allUsersReport = await GetUserFilter(request.userFilter,
            userPermisions.UserId, userPermisions.WareHouseId, loggedUser: userPermisions);

            // * Obtenemos las facturas y los pagos de cada uno de los usuarios
            foreach (UserPermisionDetail user in allUsersReport)
            {
                // * Obtenemos las facturas por cada iteracion por la fecha
                List<InvoiceListResponseDTO> listInvoice = await GetInvoiceListByUser(request.initialDate, request.finalDate,
                true, userPermisions, user.UserId, userPermisions.WareHouseId, user);

                // Each user's invoices are appended in turn, so the list is grouped by user, not
                // sorted by date.
                if (listInvoice.Any())
                    InvoiceReportList.AddRange(listInvoice);

                // Payments are read from each user's own WareHouseId, while invoices use the
                // admin's warehouse.
                List<PayReportDTO> payListReport = await GetPayByUserAndWareHouse(user, user.WareHouseId,
                request.initialDate, request.finalDate);

                if (payListReport != null)
                {
                    if (payListReport.Any())
                        payReport.AddRange(payListReport);
                }

            }

            // * Guarda esta lista que se asientan de manera individual y regresar a una sola

            payReturnReport = payReport.GroupBy(p => p.payName)
            .Select(g => new PayReportDTO
            {
                payName = g.Key,
                total = g.Sum(x => x.total),
                payType = g.First().payType
            })
            .ToList();

            InvoiceReport invoiceReport = new InvoiceReport();
            invoiceReport.Pays = payReturnReport;
            invoiceReport.Invoices = InvoiceReportList;

            // For administrators the message is always empty, even when no invoices were found.
            return new Response { Message = ErrorMessage, Data = invoiceReport };
        }

        // * Validamos el filtro de warehouse
        if (request.warehouseFilter == Properties.DefaultFilter)
        {
            // The default filter expands to every warehouse of the user's enterprise.
            GetWarehousesByEnterprise warehouseSpec = new GetWarehousesByEnterprise(userPermisions.EnterpriseId);

            IReadOnlyList<WareHouse> WarehouseList = await _unitOfWork.Repository<WareHouse>()
                                                .GetAllWithSpec(warehouseSpec);

            foreach (WareHouse item in WarehouseList)
            {
                wareHouseList.Add(item.Id);
            }
        }
        else if (String.IsNullOrEmpty(request.warehouseFilter))
        {
            // A null or empty filter means the user's own warehouse only.
            wareHouseList.Add(userPermisions.WareHouseId);
        }
        else
        {
            // Any other value is parsed as a warehouse id. Convert.ToInt32 throws FormatException
            // for non-numeric text.
            wareHouseList.Add(Convert.ToInt32(request.warehouseFilter));
        }

        // * Validar el filtro de usuario.
        foreach (var warehouse in wareHouseList)
        {
            // Users are resolved per warehouse. A specific user filter returns that same user for
            // every warehouse, with invoices and payments queried separately for each.
            List<UserPermisionDetail> allUsersReport = await GetUserFilter(request.userFilter,
           userPermisions.UserId, warehouse, loggedUser: userPermisions);

            // * Obtenemos las facturas y los pagos de cada uno de los usuarios
            foreach (UserPermisionDetail user in allUsersReport)
            {
                List<InvoiceListResponseDTO> listInvoice = await GetInvoiceListByUser(request.initialDate, request.finalDate,
                true, userPermisions, user.UserId, warehouse, user);

                if (listInvoice.Any())
                    InvoiceReportList.AddRange(listInvoice);

                List<PayReportDTO> payListReport = await GetPayByUserAndWareHouse(user, warehouse,
                request.initialDate, request.finalDate);

                if (payListReport != null)
                {
                    if (payListReport.Any())
                        payReport.AddRange(payListReport);
                }

            }
        }


        // * Guarda esta lista que se asientan de manera individual y regresar a una sola

        payReturnReport = payReport.GroupBy(p => p.payName)
        .Select(g => new PayReportDTO
        {
            payName = g.Key,
            total = g.Sum(x => x.total),
            payType = g.First().payType
        })
        .ToList();

        InvoiceReport invoiceReportResponse = new InvoiceReport();
        invoiceReportResponse.Pays = payReturnReport;
        invoiceReportResponse.Invoices = InvoiceReportList;

        return new Response { Message = ErrorMessage, Data = invoiceReportResponse };
    }

    /// <summary>
    /// Collects a user's non-credit payments in one warehouse for the date range. The result is one
    /// report entry per payment, not yet grouped by pay name.
    /// </summary>
    private async Task<List<PayReportDTO>> GetPayByUserAndWareHouse(UserPermisionDetail userReport, int wareHouse, DateTime initial, DateTime final)
    {
        // * Le agregamos la hora faltantes a la fecha final para que la consulta coja hasta el ultimo dia
        final = final.Date.AddHours(23).AddMinutes(59).AddSeconds(59);

        List<PayReportDTO> report = new List<PayReportDTO>();

        GetPayByUserWareHouse payedByUserSpec = new GetPayByUserWareHouse
        (initial: initial.Date, final: final,

         wareHouse: wareHouse, userId: userReport.UserId);

        IReadOnlyList<PayInvoiceDetail> invoicePayDetail = await _unitOfWork.Repository<PayInvoiceDetail>()
                                                           .GetAllWithSpec(payedByUserSpec);

        // A null or empty result gives an empty list, never null.
        if (invoicePayDetail == null || !invoicePayDetail.Any())
            return report;

        // * Filtramos la lista para remover los pagos a credito

        var payListFiltered = invoicePayDetail
        .Where(x => x.PayTypeEnterprise.PayTipe.Name != PayMethod.Credit);

        // Credit payments are removed because they are not money received. If only credit remains,
        // the list is empty.
        if (payListFiltered == null || !payListFiltered.Any())
            return report;


        // Each entry carries the pay type's base name and its enterprise-specific name. The
        // callers group on the enterprise-specific name.
        foreach (PayInvoiceDetail pay in payListFiltered)
        {
            report.Add(new PayReportDTO
            {
                payType = pay.PayTypeEnterprise.PayTipe.Name,
                payName = pay.PayTypeEnterprise.Name,
                total = pay.Total
            });
        }

        return report;

    }

    /// <summary>
    /// Resolves whose sales a report covers. The default filter means every user with permissions
    /// in the warehouse. Any other non-empty value is a unique identifier for one user. Null or
    /// empty falls back to the logged-in user.
    /// </summary>
    private async Task<List<UserPermisionDetail>> GetUserFilter(string userFilter, string userId, int warehouseId, UserPermisionDetail loggedUser)
    {

        // * Aqui se trae toda la informacion del usuario con el uniqueidentifiquer

        List<UserPermisionDetail> UserList = new List<UserPermisionDetail>();

        // Compared before the empty check, so the default filter takes precedence over the
        // empty-string fallback.
        if (userFilter == Properties.DefaultFilter)
        {
            GetUserPermisionsByWareHouse userSpec = new GetUserPermisionsByWareHouse(warehouseId);

            IReadOnlyList<UserPermisionDetail> users = await _unitOfWork.Repository<UserPermisionDetail>()
                                                       .GetAllWithSpec(userSpec);

            foreach (var item in users)
            {
                UserList.Add(item);
            }
        }
        else if (!String.IsNullOrEmpty(userFilter))
        {
            GetUserPermisionDetailByUniqueIdentifiquer userIdSpec = new GetUserPermisionDetailByUniqueIdentifiquer(userFilter);

            IReadOnlyList<UserPermisionDetail> UserFinded = await _unitOfWork.Repository<UserPermisionDetail>()
            .GetAllWithSpec(userIdSpec);

            // When several rows share the identifier, only the first is used. No match leaves the
            // list empty, so the report for that warehouse has no entries.
            if (UserFinded != null && UserFinded.Any())
                UserList.Add(UserFinded.FirstOrDefault());

        }
        else
        {
            // The caller's own details are reused without another query.
            UserList.Add(loggedUser);
        }

        return UserList;
    }

    /// <summary>
    /// Returns invoices in a date range with their payments, labelled with userOwner's name as
    /// creator. When isDetailReport is false, only the date range filters and the warehouse and
    /// user arguments are ignored. Every caller shown passes true.
    /// </summary>
    public async Task<List<InvoiceListResponseDTO>> GetInvoiceListByUser(DateTime initial, DateTime final,
    bool isDetailReport, UserPermisionDetail userPermision, string userId, int warehouseId, UserPermisionDetail userOwner)
    {
        List<InvoiceListResponseDTO> list = new List<InvoiceListResponseDTO>();

        IEnumerable<Invoice> invoiceList;

        if (!isDetailReport)
        {
            // * Obtenemos las Facturas creadas del local segun el rango de fecha
            var InvoicesByWarehouse = new GetInvoicesByDate(
                initial: initial,
                final: final);

            invoiceList = await _unitOfWork.Repository<Invoice>()
            .GetAllWithSpec(InvoicesByWarehouse);
        }
        else
        {
            var InvoiceByWarehouseAndUser = new GetInvoicesByWareHouse(
            wareHouseId: warehouseId,
            initial: initial,
            final: final,
            userId: userId);

            invoiceList = await _unitOfWork.Repository<Invoice>()
            .GetAllWithSpec(InvoiceByWarehouseAndUser);
        }


        // An empty range returns early, before the enterprise pay types are fetched.
        if (!invoiceList.Any())
            return list;

        // * obtenemos el pay type por empresa
        List<PayTypeResponse> payEnterprise = await _enterpriseService.GetPayTypes(userPermision.EnterpriseId);

        // * Sacamos la lista de las facturas y recorremos cada una
        string CreatedBy = userOwner.Name;
        foreach (Invoice item in invoiceList.ToList())
        {
            // * Obtenemos el detalle de la factura
            GetPayTypeByInvoice payDetailSpec = new GetPayTypeByInvoice(item.Id);

            IReadOnlyList<PayInvoiceDetail> payInvoiceDetail = await _unitOfWork.Repository<PayInvoiceDetail>().GetAllWithSpec(payDetailSpec);

            // A null pay detail result stops the loop. Invoices already collected are returned and
            // later ones are left out.
            if (payInvoiceDetail == null)
                return list;

            // ! Se envia la respuesta a la lista
            InvoiceListResponseDTO newInvoice = new InvoiceListResponseDTO(item,
            payInvoiceDetail.ToList(), list: payEnterprise, createdBy: CreatedBy);

            list.Add(newInvoice);
        }

        return list;
    }

    /// <summary>
    /// Returns the token's user details, or an empty UserPermisionDetail when the token check
    /// fails. Callers pass either one to isUserValid.
    /// </summary>
    private UserPermisionDetail GetUserPermisionDetail(string userId)
    {
        bool response = _tokenService.GetTokenResponse(userId);

        if (response == false)
            return new UserPermisionDetail();

        return _tokenService.GetTokenInfo(userId);
    }

    /// <summary>
    /// The sale counts as credit when any submitted payment maps to the credit pay type with a
    /// positive amount. Otherwise it is Contado. For example, cash 50 plus credit 100 gives credit;
    /// credit 0 gives Contado.
    /// </summary>
    private string GetPayMethod(List<invoicePayDetailDTO> pay, List<PayTypeEnterprise> payEnterprise)
    {
        foreach (invoicePayDetailDTO item in pay)
        {
            // Payments whose id matches no enterprise pay type are ignored here.
            PayTypeEnterprise PayType = payEnterprise.Find(x => x.Id == item.id);

            if (PayType != null && PayType.Name == PayMethod.Credit && item.total > 0)
                return PayMethod.Credit;
        }
        return PayMethod.Contado;
    }

    /// <summary>
    /// Lists every invoice line of the user's warehouse in the date range with its tax type, then
    /// sums taxable base and tax per tax name into a four-row summary.
    /// </summary>
    public async Task<Response> GetTaxReport(InvoiceReportRequest request)
    {
        // * Obtenemos informacion del Usuario que hace este request
        UserPermisionDetail userPermisionDetail = GetUserPermisionDetail(request.userId);

        Response responseUser = _invoiceDomain.isUserValid(userPermisionDetail);

        if (!String.IsNullOrEmpty(responseUser.Message))
            return responseUser;

        // * Obtenemos la empresa del Usuario
        Enterprise enterprise = await _unitOfWork.Repository<Enterprise>().GetByIdAsync(userPermisionDetail.EnterpriseId);

        Response isValidEnterprise = _invoiceDomain.isEnterpriseValid(enterprise);

        if (!String.IsNullOrEmpty(isValidEnterprise.Message))
            return isValidEnterprise;

        // * Buscamos las facturas en base al warehouse y las fechas
        GetByWarehoseAndDate invoiceSpec = new GetByWarehoseAndDate(userPermisionDetail.WareHouseId, request.initialDate, request.finalDate);

        IReadOnlyList<Invoice> invoicesResult = await _unitOfWork.Repository<Invoice>().GetAllWithSpec(invoiceSpec);

        // An empty range is reported as a message, and no log entry is written.
        if (!invoicesResult.Any())
            return new Response { Message = "No hay facturas creadas" };

        // * Obtenemos los porcentajes
        IReadOnlyList<TaxTypes> taxTypeList = await _unitOfWork.Repository<TaxTypes>().GetAllAsync();

        if (!taxTypeList.Any())
            return new Response { Message = "No se pudo encontrar configuracion para impuestos, favor contacte a servicio tecnico" };

        // * Se listan cada uno de los productos con su impuesto
        List<TaxReport> taxReportList = new List<TaxReport>();

        // Looping tax types on the outside groups the detail list by tax type, in the order the
        // repository returns the types.
        foreach (var tax in taxTypeList)
        {
            foreach (var invoice in invoicesResult)
            {
                foreach (var line in invoice.InvoiceLines)
                {
                    if (line.TaxTypesId == tax.Id)
                    {
                        // totalProduct is quantity times the stored unit price, which is already
                        // discounted when a discount applied. For example, 3 at 90 gives 270.
                        taxReportList.Add(new TaxReport()
                        {
                            invoiceDate = Convert.ToDateTime(invoice.UpdateDate).ToShortDateString(),
                            invoiceNumber = invoice.Name,
                            taxName = tax.Name,
                            productName = line.ProductName,
                            price = line.Price,
                            quantity = line.Quantity,
                            totalProduct = (line.Quantity * line.Price),
                            taxTotal = line.TaxTotal
                        });
                    }
                }

            }
        }

        // * Generamos la sumas de los productos Gravados.

        decimal totalExonerado = 0;
        decimal totalExento = 0;
        decimal totalISV15 = 0;
        decimal totalISV18 = 0;

        decimal totalExoneradoSum = 0;
        decimal totalExentoSum = 0;
        decimal totalISV15Sum = 0;
        decimal totalISV18Sum = 0;


        // Only the four known tax names are summed. Lines under any other tax type appear in the
        // detail list but not in the summary.
        foreach (TaxReport report in taxReportList)
        {
            // * Verificacion y suma de exonerado
            if (report.taxName == ISVNames.ISVExonerado)
            {
                totalExonerado = totalExonerado + report.totalProduct;
                totalExoneradoSum = totalExoneradoSum + report.taxTotal;
            }

            // * Verificacion y suma de Exento
            if (report.taxName == ISVNames.ISVExento)
            {
                totalExento = totalExento + report.totalProduct;
                totalExentoSum = totalExentoSum + report.taxTotal;
            }

            // * Verificacion y suma del ISV15

            if (report.taxName == ISVNames.ISV15)
            {
                totalISV15 = totalISV15 + report.totalProduct;
                totalISV15Sum = totalISV15Sum + report.taxTotal;
            }

            // * Verificacion y suma de ISV18
            if (report.taxName == ISVNames.ISV18)
            {
                totalISV18 = totalISV18 + report.totalProduct;
                totalISV18Sum = totalISV18Sum + report.taxTotal;
            }
        }

        // All four summary rows are added even when their totals are zero.
        List<TaxResumeInformation> resultTax = new List<TaxResumeInformation>();

        resultTax.Add(new TaxResumeInformation
        {
            name = ISVNames.ISVExonerado,
            baseTax = totalExonerado,
            taxTotal = totalExoneradoSum
        });

        resultTax.Add(new TaxResumeInformation
        {
            name = ISVNames.ISVExento,
            baseTax = totalExento,
            taxTotal = totalExentoSum
        });
        resultTax.Add(new TaxResumeInformation
        {
            name = ISVNames.ISV15,
            baseTax = totalISV15,
            taxTotal = totalISV15Sum
        });
        resultTax.Add(new TaxResumeInformation
        {
            name = ISVNames.ISV18,
            baseTax = totalISV18,
            taxTotal = totalISV18Sum
        });

        TaxHeaderInformation taxInformation = new TaxHeaderInformation();

        // The header carries both the line detail and the per-tax summary.
        taxInformation.taxReport = taxReportList;
        taxInformation.taxResume = resultTax;

        // * Agregamos nuevo log
        var loggerMessage = $"Genero un reporte de impuestos desde el {request.initialDate} al {request.finalDate}";

        var loggerDTO = new Logger.LoggerDTO(loggerMessage, 156, userPermisionDetail.Name,
        "Invoice", "Invoice", userPermisionDetail.WareHouseId);
        // The log is written only after the report has been built successfully.
        await _logger.CreateLogerTransaccion(loggerDTO);

        // * Se obtiene la sumatoria y se envia la lista

        return new Response { Data = taxInformation };
    }

    /// <summary>
    /// Records payments against a credit invoice and lowers the outstanding credit amount. Only the
    /// super admin and admin roles may do this. The payment term becomes Contado once nothing
    /// remains owed.
    /// </summary>
    public async Task<Response> UpdatePayDetail(PayUpdate request)
    {
        // * Usuario
        UserPermisionDetail userPermisionDetail = _comomService.GetUserPermisionDetail(request.userId);

        Response responseUser = _invoiceDomain.isUserValid(userPermisionDetail);

        if (!String.IsNullOrEmpty(responseUser.Message))
            return responseUser;

        // * Solo los administradores pueden Actualizar el Invoice

        Response validAdminResponse = _comomService.VerifyIfUserHasThisAccess(_comomService.GetSuperAdminAndAdminRole(), userPermisionDetail.Role);

        if (!String.IsNullOrEmpty(validAdminResponse.Message))
            return validAdminResponse;

        // * Obtenemos la factura

        GetByIdAndWareHouse getByIdAndWareHouse = new GetByIdAndWareHouse(request.invoiceId, userPermisionDetail.WareHouseId);

        // The invoice must belong to the admin's own warehouse.
        var invoice = await _unitOfWork.Repository<Invoice>().GetByIdWithSpec(getByIdAndWareHouse);

        if (invoice == null)
            return new Response { Message = "No se encontro una factura" };

        // * Obtenemos el Pay detail

        GetPayTypeByInvoice payDetailSpec = new GetPayTypeByInvoice(invoice.Id);

        IReadOnlyList<PayInvoiceDetail> payDetail = await _unitOfWork.Repository<PayInvoiceDetail>().GetAllWithSpec(payDetailSpec);

        if (payDetail == null)
            return new Response { Message = "Hubieron errores al momento de crear la factura, debe eliminar esta factura " };

        // *Validamos el request
        Response validResponseUpdate = _invoiceDomain.VerifyPayUpdate(request, invoice, payDetail.ToList());

        // Whatever the domain checks on the update request, this method relies on it before
        // staging any payment rows.
        if (!String.IsNullOrEmpty(validResponseUpdate.Message))
            return validResponseUpdate;

        // * Obtenemos las formas de pago que se debe actualizar
        var payListToUpdate = request.payEnterpriseResponse.Where(x => x.total > 0 && x.Type != PayMethod.Credit);

        // * Ciclo para agregar los pagos a la factura
        foreach (PayTypeResponse pay in payListToUpdate)
        {
            // One new payment row per positive non-credit amount, tagged with the request
            // description and the admin's warehouse.
            var invoicePayAdd = new PayInvoiceDetail(invoiceId: invoice.Id,
            payEnterpriseId: pay.id, name: invoice.Name, payMethod: pay.name,
            total: pay.total, userId: userPermisionDetail.UserId,
            notes: request.description, warehouseId: userPermisionDetail.WareHouseId);

            _unitOfWork.Repository<PayInvoiceDetail>().AddEntity(invoicePayAdd);
        }

        // * Actualizar el valor Total de los pagos a credito subtrayendo los montos pagos

        decimal valueToSubtraction = payListToUpdate.Sum(x => x.total);

        // Only the first credit payment row is adjusted. An invoice with no credit row gets its
        // payments added without any balance change.
        PayInvoiceDetail payDetailCredit = payDetail.Where(x => x.PayTypeEnterprise.Name == PayMethod.Credit).FirstOrDefault();

        if (payDetailCredit != null)
        {
            // Example: a credit balance of 500 with payments of 200 and 100 leaves 200 owed.
            payDetailCredit.Total = payDetailCredit.Total - valueToSubtraction;
            _unitOfWork.Repository<PayInvoiceDetail>().UpdateEntity(payDetailCredit);
        }

        // * Si el monto restante es cero se procede a desactivar la opcion 
        if (payDetailCredit != null && payDetailCredit.Total > 0)
            invoice.InvoiceTermOfPay = PayMethod.Credit;
        else
            invoice.InvoiceTermOfPay = PayMethod.Contado;

        // The term is set to Credit while a positive balance remains and to Contado otherwise.
        // With no credit row at all, it is set to Contado.
        _unitOfWork.Repository<Invoice>().UpdateEntity(invoice);

        int resultTransactions = await _unitOfWork.Complete();

        if (resultTransactions <= 0)
            return new Response { Message = "Hubieron errores al momento de actualizar los registros" };

        // Ingresamos el Log
        var loggerMessage = $"Agrego un abono a la Factura # {invoice.SarNumber}";

        var loggerDTO = new Logger.LoggerDTO(loggerMessage, 828, userPermisionDetail.Name,
        "Invoice", "Invoice", userPermisionDetail.WareHouseId);

        await _logger.CreateLogerTransaccion(loggerDTO);
        return new Response { Data = "Exito al completar" };
    }

    /// <summary>
    /// Compresses the UTF-8 text with gzip and returns it as Base64.
    /// </summary>
    private string GetCodifiedInvoice(string sale)
    {

        var inputBytes = Encoding.UTF8.GetBytes(sale);

        using (var inputStream = new MemoryStream(inputBytes))
        using (var outputStream = new MemoryStream())
        {
            // The gzip stream is disposed before ToArray. Disposal writes the final compressed
            // block and trailer; reading the buffer earlier would return an incomplete stream.
            using (var gzip = new GZipStream(outputStream, CompressionMode.Compress))
            {
                inputStream.CopyTo(gzip);
            }

            return Convert.ToBase64String(outputStream.ToArray());

        }
    }

    public async Task<Response> AddInvoiceProform(ProformRequest request)
    {
        InvoiceProformHeader proform = new InvoiceProformHeader(7, "Test");

        InvoiceProformLine proformLine = new InvoiceProformLine("Test", "25", 2, 25, 250, 100);

        List<InvoiceProformLine> list = new List<InvoiceProformLine>();

        list.Add(proformLine);

        proform.ProformLine = list;

        _unitOfWork.Repository<InvoiceProformHeader>().AddEntity(proform);

        await _unitOfWork.Complete();

        return new Response { Message = "Correct" };
    }

    /// <summary>
    /// Runs GetInvoiceProformSpec and returns the result list as Data. An empty list is still
    /// returned as data, not as a message.
    /// </summary>
    public async Task<Response> GetInvoiceProform()
    {
        GetInvoiceProformSpec spec = new GetInvoiceProformSpec();


        IReadOnlyList<InvoiceProformHeader> result = await _unitOfWork.Repository<InvoiceProformHeader>().GetAllWithSpec(spec);

        return new Response { Data = result };

    }
}
