/*
 * Drives the invoicing routes end to end: sales, numbering within the authorised SAR range, stock
 * and kardex effects, credit, discounts, reprints, cancellation, reports and proforms. Most tests
 * start from Shop, and the Invoice and Report helpers build the request bodies. Some steps write
 * straight to the DbContext through a DI scope to reach states such as a nearly full range, a
 * second warehouse or an inactive pay type. The user then logs in again so the new token's claims
 * carry the change.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Text.Json;
using chat.Data;
using FacturacionApi.Models.Entities.Location;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using static ApiTests.ApiFixture;

namespace ApiTests;

[Collection("api")]
public class InvoiceTests(ApiFixture api)
{
    /// <summary>
    /// A shop with an exempt product 800 (price 50) and an ISV 15% product 801 (price 115), 10 of
    /// each, and its pay type ids by name.
    /// </summary>
    private async Task<(string Email, string Token, int Exempt, int Taxed, Dictionary<string, int> Pays)> Shop()
    {
        var shop = await api.NewShop();
        int exempt = await api.AddProduct(shop.Token, "800", price: 50, taxId: 2);
        int taxed = await api.AddProduct(shop.Token, "801", price: 115, taxId: 3);
        // Keys are the viewValue names and values the parsed string ids, so tests can pay with
        // Pays["Efectivo"] or Pays["Credito"].
        var pays = Data(await api.Get($"/api/Enterprise/GetEnterprisePayTypes?userId={shop.Token}", shop.Token)).EnumerateArray()
            .ToDictionary(p => p.GetProperty("viewValue").GetString(), p => int.Parse(p.GetProperty("value").GetString()));
        return (shop.Email, shop.Token, exempt, taxed, pays);
    }

    /// <summary>
    /// Builds the AddInvoice body. A costumer of 0 sells to Consumidor Final, as the answer's
    /// nombreCliente shows, and Print is set on every call.
    /// </summary>
    public static object Invoice(string token, object[] products, object[] pays, int costumer = 0) => new
    {
        userId = token, costumerRTN = costumer, productsList = products, invoicePayDetail = pays, Print = true
    };

    private async Task<int> AddCostumer(string token)
    {
        // A 14 hex-digit slice of a new Guid keeps each RTN apart from those used by other tests.
        string rtn = Guid.NewGuid().ToString("N")[..14];
        return Data(await api.Post("/api/Costumer/AddCostumer", CostumerTests.Costumer(token, rtn), token)).GetProperty("costumersId").GetInt32();
    }

    /// <summary>
    /// Builds the report body. By default the window runs from yesterday to tomorrow around today's
    /// sales, with every user and a null warehouse filter. Swapping fromDays and toDays builds a
    /// backwards range.
    /// </summary>
    private static object Report(string token, string userFilter = "ALL", string warehouseFilter = null, int fromDays = -1, int toDays = 1) => new
    {
        userId = token, initialDate = DateTime.Today.AddDays(fromDays), finalDate = DateTime.Today.AddDays(toDays), userFilter, warehouseFilter
    };

    [Fact]
    public async Task AddInvoiceSavesTheSaleAndAnswersTheInvoice()
    {
        var shop = await Shop();
        // The warehouse is set to print automatically before the sale. The answer's message is
        // then unpacked and must contain the invoice number.
        await api.UpdateWareHouse(shop.Token, w => w.HasAutomaticPrint = true);
        var answer = await api.Post("/api/Invoice/AddInvoice", Invoice(shop.Token,
            new object[] { new { id = shop.Exempt, quantity = 2, price = 50 }, new { id = shop.Taxed, quantity = 1, price = 115 } },
            new object[] { new { id = shop.Pays["Efectivo"], total = 215 } }), shop.Token);

        var invoice = Data(answer);
        // The first invoice of a range takes number 1, written with the range's three prefixes and
        // eight digits.
        Assert.Equal("000-001-01-00000001", invoice.GetProperty("facturaNumero").GetString());
        Assert.Equal("Consumidor Final", invoice.GetProperty("nombreCliente").GetString());
        Assert.Equal("Contado", invoice.GetProperty("terminoPago").GetString());
        Assert.Equal(2, invoice.GetProperty("lineasFactura").GetArrayLength());
        // 2 × 50 = 100 is exempt. The 115 product splits into 100 net plus 15 of ISV. 100 + 115 =
        // 215, which matches the single cash payment.
        Assert.Equal(100, invoice.GetProperty("importeExento").GetDecimal());
        Assert.Equal(100, invoice.GetProperty("importeISV15").GetDecimal());
        Assert.Equal(15, invoice.GetProperty("impuestoISV15").GetDecimal());
        Assert.Equal(215, invoice.GetProperty("totalPago").GetDecimal());
        // The total is also spelled out in Spanish words, with the cents as a fraction of 100.
        Assert.Equal("DOSCIENTOS QUINCE CON 00/100", invoice.GetProperty("cantidadEnLetras").GetString());
        Assert.Contains("000-001-01-00000001", Unpack(Message(answer)));

        // Stock of the exempt product falls from 10 to 8, and the range's current correlative now
        // stands at 1.
        Assert.Equal(8, (await api.GetProduct(shop.Token, shop.Exempt)).GetProperty("actualInventary").GetInt32());
        var range = Data(await api.Get($"/api/SarCorrelative/GetCorrelative?userId={shop.Token}", shop.Token))[0];
        Assert.Equal(1, range.GetProperty("actualCorrelative").GetInt32());
    }

    [Fact]
    public async Task InvoiceNumberReadsInTheRangesOrderUpToItsLastNumber()
    {
        var shop = await Shop();
        object sale = Invoice(shop.Token, new object[] { new { id = shop.Exempt, quantity = 1, price = 50 } }, new object[] { new { id = shop.Pays["Efectivo"], total = 50 } });
        var invoice = Data(await api.Post("/api/Invoice/AddInvoice", sale, shop.Token));
        Assert.StartsWith("000-001-01-", invoice.GetProperty("facturaNumero").GetString());
        Assert.StartsWith("000-001-01-", invoice.GetProperty("rangoAutorizadoInicial").GetString());

        // The range id is read from the token's Correlative claim. Its current number is set to 99
        // directly in the database, so the next sale reaches the top of the range without 99 real
        // sales.
        int rangeId = int.Parse(new JwtSecurityTokenHandler().ReadJwtToken(shop.Token).Claims.First(c => c.Type == "Correlative").Value);
        using (var scope = api.Factory.Services.CreateScope())
            await scope.ServiceProvider.GetRequiredService<FacturacionDbContext>().InvoiceCorrelative.Where(r => r.Id == rangeId)
                .ExecuteUpdateAsync(r => r.SetProperty(x => x.ActualCorrelative, 99));
        // The next number is 99 + 1 = 100. The sale after it is refused with the over-range
        // message, so 100 is the last number this range allows.
        Assert.Equal("000-001-01-00000100", Data(await api.Post("/api/Invoice/AddInvoice", sale, shop.Token)).GetProperty("facturaNumero").GetString());
        Assert.StartsWith("El correlativo siguiente es mayor", Message(await api.Post("/api/Invoice/AddInvoice", sale, shop.Token)));
    }

    [Fact]
    public async Task SalesAndCancellationsRecordTheirQuantityInTheKardex()
    {
        var shop = await Shop();
        await api.Post("/api/Invoice/AddInvoice", Invoice(shop.Token,
            new object[] { new { id = shop.Exempt, quantity = 3, price = 50 } }, new object[] { new { id = shop.Pays["Efectivo"], total = 150 } }), shop.Token);
        // With a single sale in the shop, index 0 is that invoice.
        int invoiceId = Data(await api.Get($"/api/Invoice/GetInvoicesByWareHouse?userId={shop.Token}", shop.Token))[0].GetProperty("invoiceId").GetInt32();
        await api.Get($"/api/Invoice/Cancel/{shop.Token}/{invoiceId}", shop.Token);

        var rows = Data(await api.Get($"/api/Inventory/GetKardexByProductId?userId={shop.Token}&productId={shop.Exempt}", shop.Token)).GetProperty("kardex").EnumerateArray().ToList();
        // The sale and its cancellation each add a kardex row after the opening Buy: 10 - 3 = 7,
        // then 7 + 3 = 10.
        Assert.Equal(new[] { "Buy", "Sale", "InvoiceRevert" }, rows.Select(r => r.GetProperty("tipo").GetString()));
        Assert.Equal(3, rows[1].GetProperty("salidaCantidad").GetInt32());
        Assert.Equal(3, rows[2].GetProperty("entradaCantidad").GetInt32());
        Assert.Equal(new[] { 10, 7, 10 }, rows.Select(r => r.GetProperty("balanceCantidad").GetInt32()));
    }

    [Fact]
    public async Task CreditDiscountAndStockRulesApply()
    {
        var shop = await Shop();
        int costumer = await AddCostumer(shop.Token);
        // 40 cash plus 60 credit covers the 2 × 50 = 100 total. With a credit part the payment
        // term is Credito, and the named customer appears instead of Consumidor Final.
        var credit = Data(await api.Post("/api/Invoice/AddInvoice", Invoice(shop.Token,
            new object[] { new { id = shop.Exempt, quantity = 2, price = 50 } },
            new object[] { new { id = shop.Pays["Efectivo"], total = 40 }, new { id = shop.Pays["Credito"], total = 60 } }, costumer), shop.Token));
        Assert.Equal("Credito", credit.GetProperty("terminoPago").GetString());
        Assert.Equal("Juan", credit.GetProperty("nombreCliente").GetString());

        // Adds a discount of 10 on the taxed product, limited by quantity. The line below is
        // priced at 115 less 10%, which is 103.5.
        await api.Post("/api/Product/AddNewDiscount", new { Name = "Promo", ProductId = $"{shop.Taxed}", HasQuantityRestriction = true, MaxQuantities = 10, Total = 10, UserId = shop.Token }, shop.Token);
        var discounted = Data(await api.Post("/api/Invoice/AddInvoice", Invoice(shop.Token,
            new object[] { new { id = shop.Taxed, quantity = 2, price = 103.5, discount = 10 } }, new object[] { new { id = shop.Pays["Efectivo"], total = 207 } }), shop.Token));
        // The discount is 2 × (115 - 103.5) = 23, both on the line and in the invoice total, and 2
        // × 103.5 = 207 is paid.
        Assert.Equal(23, discounted.GetProperty("lineasFactura")[0].GetProperty("discount").GetDecimal());
        Assert.Equal(23, discounted.GetProperty("discount").GetDecimal());
        Assert.Equal(207, discounted.GetProperty("totalPago").GetDecimal());

        var unpaid = await api.Post("/api/Invoice/AddInvoice", Invoice(shop.Token,
            new object[] { new { id = shop.Exempt, quantity = 1, price = 50 } }, new object[] { new { id = shop.Pays["Efectivo"], total = 40 } }), shop.Token);
        // 40 paid against a 50 total is refused.
        Assert.Equal("El total de los productos no concuerda con el valor pagado", Message(unpaid));
        var tooMany = await api.Post("/api/Invoice/AddInvoice", Invoice(shop.Token,
            new object[] { new { id = shop.Exempt, quantity = 50, price = 50 } }, new object[] { new { id = shop.Pays["Efectivo"], total = 2500 } }), shop.Token);
        // Only 8 units remain after the credit sale of 2, so 50 units are refused; the message
        // names the product and the 8 left.
        Assert.StartsWith("El producto Producto 800Solo cuenta con 8", Message(tooMany));

        // Deactivating the credit pay type directly in the database makes an invoice that pays
        // with it fail, with a message quoting the 50 amount.
        using (var scope = api.Factory.Services.CreateScope())
            await scope.ServiceProvider.GetRequiredService<FacturacionDbContext>().PayTypeEnterprise.Where(p => p.Id == shop.Pays["Credito"])
                .ExecuteUpdateAsync(p => p.SetProperty(x => x.IsActive, false));
        var inactive = await api.Post("/api/Invoice/AddInvoice", Invoice(shop.Token,
            new object[] { new { id = shop.Exempt, quantity = 1, price = 50 } }, new object[] { new { id = shop.Pays["Credito"], total = 50 } }, costumer), shop.Token);
        Assert.Equal("El tipo de pago para la cantidad 50 no esta configurado", Message(inactive));
    }

    [Fact]
    public async Task InvoicesAreListedReprintedAndCancelled()
    {
        var shop = await Shop();
        await api.UpdateWareHouse(shop.Token, w => w.HasAutomaticPrint = true);
        await api.Post("/api/Invoice/AddInvoice", Invoice(shop.Token,
            new object[] { new { id = shop.Exempt, quantity = 2, price = 50 } }, new object[] { new { id = shop.Pays["Efectivo"], total = 100 } }), shop.Token);
        var listed = Data(await api.Get($"/api/Invoice/GetInvoicesByWareHouse?userId={shop.Token}", shop.Token))[0];
        Assert.Equal("Consumidor Final Consumidor Final", listed.GetProperty("costumerName").GetString());
        // With the whole 100 paid in cash, payCash is 100 and payPercentaje is 100.
        Assert.Equal(100, listed.GetProperty("payCash").GetDecimal());
        Assert.Equal(100, listed.GetProperty("payPercentaje").GetDecimal());
        int id = listed.GetProperty("invoiceId").GetInt32();

        // The route takes the token and the invoice id, then two flags. With these flags the
        // answer carries the same invoice data plus a packed print document that holds its SAR
        // number.
        var reprint = await api.Get($"/api/Invoice/{shop.Token}/{id}/true/false", shop.Token);
        Assert.Equal(listed.GetProperty("sarNumber").GetString(), Data(reprint).GetProperty("facturaNumero").GetString());
        Assert.Contains(listed.GetProperty("sarNumber").GetString(), Unpack(Message(reprint)));

        var claims = new JwtSecurityTokenHandler().ReadJwtToken(shop.Token).Claims;
        using (var scope = api.Factory.Services.CreateScope())
        {
            var context = scope.ServiceProvider.GetRequiredService<FacturacionDbContext>();
            // Creates a second range, 101–200 with CAI-0002, for the same warehouse and assigns it
            // to the user, so later sales draw from it.
            var next = new FacturacionApi.Models.Entities.Invoices.InvoiceCorrelative(new FacturacionApi.Features.SarCorrelative.CorrelativeDTO
            {
                InitialCorrelative = 101, FinalCorrelative = 200, InitialDate = DateTime.Today, FinalDate = DateTime.Today.AddDays(30),
                completeInitialCorrelative = "000-001-01-00000101", completeFinalCorrelative = "000-001-01-00000200", CAI = "CAI-0002"
            }, int.Parse(claims.First(c => c.Type == "WareHouse").Value), "000", "001", "01", "Talonario 2");
            context.InvoiceCorrelative.Add(next);
            await context.SaveChangesAsync();
            await context.UserPermisionDetail.Where(u => u.Email == shop.Email).ExecuteUpdateAsync(u => u.SetProperty(x => x.CorrelativeId, next.Id));
        }
        // Logging in again issues a token whose Correlative claim follows the new assignment.
        string renewed = Data(await api.Post("/api/Auth/login", new { email = shop.Email, password = "Secreta1!" })).GetProperty("token").GetString();
        var earlier = Data(await api.Get($"/api/Invoice/{renewed}/{id}/true/false", renewed));
        // Reprinting the earlier invoice still shows CAI-0001 and the first range's start, so each
        // invoice keeps the range it was issued from.
        Assert.Equal("CAI-0001", earlier.GetProperty("facturaCAI").GetString());
        Assert.Equal("000-001-01-00000001", earlier.GetProperty("rangoAutorizadoInicial").GetString());

        int free = await api.AddProduct(shop.Token, "802", price: 0, taxId: 2);
        var gift = Data(await api.Post("/api/Invoice/AddInvoice", Invoice(renewed,
            new object[] { new { id = free, quantity = 1, price = 0 } }, new object[] { new { id = shop.Pays["Efectivo"], total = 0 } }), renewed));
        // A zero-total sale is numbered 101, the first number of the new range, and its paid
        // percentage comes out as 0.
        Assert.Equal("000-001-01-00000101", gift.GetProperty("facturaNumero").GetString());
        var giftRow = Data(await api.Get($"/api/Invoice/GetInvoicesByWareHouse?userId={shop.Token}", shop.Token)).EnumerateArray().First(i => i.GetProperty("invoiceId").GetInt32() != id);
        Assert.Equal(0, giftRow.GetProperty("payPercentaje").GetDecimal());

        var cancelled = Data(await api.Get($"/api/Invoice/Cancel/{shop.Token}/{id}", shop.Token));
        // Cancelling sets the status to Anulada and returns the 2 units, bringing stock back to
        // 10. A second cancel is refused.
        Assert.Equal((int)FacturacionApi.Models.Entities.Invoices.InvoiceStatus.Anulada, cancelled.GetProperty("status").GetInt32());
        Assert.Equal(10, (await api.GetProduct(shop.Token, shop.Exempt)).GetProperty("actualInventary").GetInt32());
        Assert.Equal("La factura ya se encuentra anulada", Message(await api.Get($"/api/Invoice/Cancel/{shop.Token}/{id}", shop.Token)));
    }

    [Fact]
    public async Task ReportsFollowTheUsersRole()
    {
        var shop = await Shop();
        // The sale of 100 is paid with 70 in cash and 30 on credit.
        await api.Post("/api/Invoice/AddInvoice", Invoice(shop.Token,
            new object[] { new { id = shop.Exempt, quantity = 2, price = 50 } },
            new object[] { new { id = shop.Pays["Efectivo"], total = 70 }, new { id = shop.Pays["Credito"], total = 30 } }), shop.Token);
        var claims = new JwtSecurityTokenHandler().ReadJwtToken(shop.Token).Claims;
        string userId = claims.First(c => c.Type == "UserId").Value;

        foreach (string filter in new[] { "ALL", userId, "" })
        {
            // The report with "ALL", the user's own id or an empty filter gives the one invoice
            // each time. Its pays list holds only the 70 in cash; the credit part is left out.
            var admin = Data(await api.Post("/api/Invoice/GetInvoicesReport", Report(shop.Token, filter), shop.Token));
            Assert.Single(admin.GetProperty("invoices").EnumerateArray());
            var pay = Assert.Single(admin.GetProperty("pays").EnumerateArray());
            Assert.Equal("Efectivo", pay.GetProperty("payName").GetString());
            Assert.Equal(70, pay.GetProperty("total").GetDecimal());
        }

        string seller = await api.LoginAs(shop.Email, "Vendedor");
        // Logged in as Vendedor, the same account still sees its one invoice.
        Assert.Single(Data(await api.Post("/api/Invoice/GetInvoicesReport", Report(seller), seller)).GetProperty("invoices").EnumerateArray());

        // Adds a second warehouse, "Norte", in the same enterprise. It has no sales yet, and
        // saving it gives it an id.
        var second = new WareHouse(int.Parse(claims.First(c => c.Type == "Enterprise").Value), "Norte", "Tienda SA", "Sucursal", "08011999", "tienda@example.com", "9999");
        using (var scope = api.Factory.Services.CreateScope())
        {
            var context = scope.ServiceProvider.GetRequiredService<FacturacionDbContext>();
            context.WareHouse.Add(second);
            await context.SaveChangesAsync();
        }
        string superAdmin = await api.LoginAs(shop.Email, "SuperAdmin");
        // Each tuple holds a warehouse filter, the expected invoice count and the expected paid
        // sum. All warehouses and the first one give 1 and 70; the new one gives 0 and 0.
        foreach (var (wareHouse, invoices, cash) in new[] { ("ALL", 1, 70), (claims.First(c => c.Type == "WareHouse").Value, 1, 70), ($"{second.Id}", 0, 0) })
        {
            var report = Data(await api.Post("/api/Invoice/GetInvoicesReport", Report(superAdmin, "ALL", wareHouse), superAdmin));
            Assert.Equal(invoices, report.GetProperty("invoices").GetArrayLength());
            Assert.Equal(cash, report.GetProperty("pays").EnumerateArray().Sum(p => p.GetProperty("total").GetDecimal()));
        }

        string sellerEmail = NewEmail();
        await api.Register(sellerEmail);
        int pointOfSale = int.Parse(claims.First(c => c.Type == "PointOfSale").Value), range = int.Parse(claims.First(c => c.Type == "Correlative").Value);
        // A new user is moved onto the second warehouse while keeping the first one's point of
        // sale and range. The user then logs in so the token carries these ids.
        using (var scope = api.Factory.Services.CreateScope())
            await scope.ServiceProvider.GetRequiredService<FacturacionDbContext>().UserPermisionDetail.Where(u => u.Email == sellerEmail)
                .ExecuteUpdateAsync(u => u.SetProperty(x => x.EnterpriseId, second.EnterpriseId).SetProperty(x => x.WareHouseId, second.Id)
                    .SetProperty(x => x.PointOfSaleId, pointOfSale).SetProperty(x => x.CorrelativeId, range));
        string north = Data(await api.Post("/api/Auth/login", new { email = sellerEmail, password = "Secreta1!" })).GetProperty("token").GetString();
        await api.Post("/api/Invoice/AddInvoice", Invoice(north, new object[] { new { id = shop.Exempt, quantity = 1, price = 50 } },
            new object[] { new { id = shop.Pays["Efectivo"], total = 50 } }), north);
        // The north user's 50 cash sale now shows under the second warehouse's filter.
        var northReport = Data(await api.Post("/api/Invoice/GetInvoicesReport", Report(superAdmin, "ALL", $"{second.Id}"), superAdmin));
        Assert.Equal(1, northReport.GetProperty("invoices").GetArrayLength());
        Assert.Equal(50, northReport.GetProperty("pays").EnumerateArray().Sum(p => p.GetProperty("total").GetDecimal()));

        // fromDays of 1 and toDays of -1 put the start date after the end date.
        var backwards = await api.Post("/api/Invoice/GetInvoicesReport", Report(shop.Token, fromDays: 1, toDays: -1), shop.Token);
        Assert.Equal("La fecha de inicio no puede ser mayor que la fecha final", Message(backwards));
    }

    [Fact]
    public async Task TaxReportSummarisesEachTaxType()
    {
        var shop = await Shop();
        await api.Post("/api/Invoice/AddInvoice", Invoice(shop.Token,
            new object[] { new { id = shop.Exempt, quantity = 2, price = 50 }, new { id = shop.Taxed, quantity = 2, price = 115 } },
            new object[] { new { id = shop.Pays["Efectivo"], total = 330 } }), shop.Token);
        var tax = Data(await api.Post("/api/Invoice/GetTax", Report(shop.Token), shop.Token));
        // The resume names four tax types, including ones with no sales in this shop.
        Assert.Equal(2, tax.GetProperty("taxReport").GetArrayLength());
        var resume = tax.GetProperty("taxResume").EnumerateArray().ToDictionary(x => x.GetProperty("name").GetString());
        Assert.Equal(new[] { "Exonerado", "Exento", "ISV 15%", "ISV 18%" }, resume.Keys);
        Assert.Equal(100, resume["Exento"].GetProperty("baseTax").GetDecimal());
        // For ISV 15% the baseTax is the gross 2 × 115 = 230, with 30 of tax inside it. The exempt
        // base is 2 × 50 = 100.
        Assert.Equal(230, resume["ISV 15%"].GetProperty("baseTax").GetDecimal());
        Assert.Equal(30, resume["ISV 15%"].GetProperty("taxTotal").GetDecimal());
    }

    [Fact]
    public async Task CreditBalanceIsPaidThroughUpdatePayDetail()
    {
        var shop = await Shop();
        // The first sale goes to a customer with 40 in cash and 60 on credit. The second sale is
        // all cash, so it has no credit balance.
        await api.Post("/api/Invoice/AddInvoice", Invoice(shop.Token,
            new object[] { new { id = shop.Exempt, quantity = 2, price = 50 } },
            new object[] { new { id = shop.Pays["Efectivo"], total = 40 }, new { id = shop.Pays["Credito"], total = 60 } }, await AddCostumer(shop.Token)), shop.Token);
        await api.Post("/api/Invoice/AddInvoice", Invoice(shop.Token,
            new object[] { new { id = shop.Exempt, quantity = 1, price = 50 } }, new object[] { new { id = shop.Pays["Efectivo"], total = 50 } }), shop.Token);
        var invoices = Data(await api.Get($"/api/Invoice/GetInvoicesByWareHouse?userId={shop.Token}", shop.Token)).EnumerateArray().ToList();
        // The two invoices are told apart by their remaining credit, not by their order in the
        // list.
        int creditId = invoices.First(i => i.GetProperty("payCredit").GetDecimal() > 0).GetProperty("invoiceId").GetInt32();
        int cashId = invoices.First(i => i.GetProperty("payCredit").GetDecimal() == 0).GetProperty("invoiceId").GetInt32();
        // Builds an UpdatePayDetail body that pays the given total in cash against one invoice.
        object Pay(int invoiceId, decimal total, string description = "Abono") => new
        {
            invoiceId, description, userId = shop.Token, payEnterpriseResponse = new[] { new { id = shop.Pays["Efectivo"], name = "Efectivo", total, type = "Efectivo" } }
        };

        Assert.Null(Message(await api.Post("/api/Invoice/UpdatePayDetail", Pay(creditId, 20), shop.Token)));
        var partly = Data(await api.Get($"/api/Invoice/GetInvoicesByWareHouse?userId={shop.Token}", shop.Token)).EnumerateArray().First(i => i.GetProperty("invoiceId").GetInt32() == creditId);
        // 60 owed less 20 paid leaves 40, and the invoice stays on Credito while a balance
        // remains.
        Assert.Equal(40, partly.GetProperty("payCredit").GetDecimal());
        Assert.Equal("Credito", Data(await api.Get($"/api/Invoice/{shop.Token}/{creditId}/true/false", shop.Token)).GetProperty("terminoPago").GetString());

        await api.Post("/api/Invoice/UpdatePayDetail", Pay(creditId, 40), shop.Token);
        // Paying the remaining 40 clears the balance, and the invoice term turns to Contado.
        Assert.Equal("Contado", Data(await api.Get($"/api/Invoice/{shop.Token}/{creditId}/true/false", shop.Token)).GetProperty("terminoPago").GetString());

        // An invoice without credit can't be paid down, and an empty description is refused.
        Assert.Equal("Solo puede actualizar saldos en facturas al credito", Message(await api.Post("/api/Invoice/UpdatePayDetail", Pay(cashId, 10), shop.Token)));
        Assert.Equal("Debe agregar una descripcion a la actualizacion", Message(await api.Post("/api/Invoice/UpdatePayDetail", Pay(creditId, 10, ""), shop.Token)));
    }

    [Fact]
    public async Task ProformIsStoredAndListed()
    {
        // A token from registration alone, with no enterprise, is enough to store and list
        // proforms.
        string token = await api.Register(NewEmail());
        Assert.Equal("Correct", Message(await api.Post("/api/Invoice/AddInvoiceProform", new { Name = "Proforma", ProformLine = Array.Empty<object>() }, token)));
        var proforms = Data(await api.Post("/api/Invoice/GetInvoiceProform", new { }, token));
        Assert.Equal(System.Net.HttpStatusCode.Unauthorized, (await api.Client.PostAsync("/api/Invoice/GetInvoiceProform", null)).StatusCode);
        Assert.Contains(proforms.EnumerateArray(), p => p.GetProperty("proformLine").GetArrayLength() == 1);
    }
}
