/*
 * Builds and starts the web API. It registers the two EF contexts, Identity with roles over the
 * auth context, JWT bearer authentication, and every feature service and domain class as scoped.
 * It then creates both schemas and seeds the fixed rows before serving requests. Because
 * everything is scoped, the services and repositories of one request share one
 * FacturacionDbContext.
 */
using System.Text;
using chat.Data;
using chat.Features;
using chat.Models.Repositories;
using chat.Services;
using FacturacionApi.Data;
using FacturacionApi.Features.Auth;
using FacturacionApi.Features.Auth.TokenService;
using FacturacionApi.Features.Common;
using FacturacionApi.Features.Configuration;
using FacturacionApi.Features.Costumer;
using FacturacionApi.Features.Dashboard;
using FacturacionApi.Features.EnterpriseConfiguration;
using FacturacionApi.Features.Inventories;
using FacturacionApi.Features.Invoice;
using FacturacionApi.Features.Invoices;
using FacturacionApi.Features.Logger;
using FacturacionApi.Features.Mail;
using FacturacionApi.Features.Product;
using FacturacionApi.Features.SarCorrelative;
using FacturacionApi.Features.Supplier;
using FacturacionApi.Models.Entities.Auth;
using FacturacionApi.Models.Repositories.GenericRepository;
using FacturacionApi.Models.Repositories.UnitOfWork;
using FacturacionApi.Utils;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Identity;
using Microsoft.IdentityModel.Tokens;
using PdfSharp.Fonts;

var builder = WebApplication.CreateBuilder(args);

// The font resolver is a global PDFsharp setting and must be in place before any PDF is drawn.
GlobalFontSettings.FontResolver = new LiberationFontResolver();

// Both contexts configure their own connection in OnConfiguring.
builder.Services.AddDbContext<FacturacionDbContext>();
builder.Services.AddDbContext<AuthDbContext>();

// AddIdentityCore adds no cookie scheme, so JWT bearer stays the only one. AddRoles provides the
// RoleManager that SeedAsync uses.
builder.Services.AddIdentityCore<User>()
    .AddRoles<IdentityRole>()
    .AddEntityFrameworkStores<AuthDbContext>()
    .AddSignInManager<SignInManager<User>>()
    .AddDefaultTokenProviders();

// Accepts exactly the tokens TokenService issues: its key and issuer, no audience.
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme)
    .AddJwtBearer(options =>
    {
        // Token lifetime is checked too, as it is by default, and the signing key is the UTF-8
        // bytes of Token:Key.
        options.TokenValidationParameters = new TokenValidationParameters
        {
            ValidateIssuerSigningKey = true,
            IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(builder.Configuration["Token:Key"])),
            ValidateIssuer = true,
            ValidIssuer = builder.Configuration["Token:Issuer"],
            ValidateAudience = false
        };
    });
builder.Services.AddAuthorization();

// Scoped like the contexts, so a UnitOfWork and any repository injected in the same request work
// on the same FacturacionDbContext.
builder.Services.AddScoped<IUnitOfWork, UnitOfWork>();
// Open generic registration: any IGenericRepository of X resolves to GenericRepository of X.
builder.Services.AddScoped(typeof(IGenericRepository<>), typeof(GenericRepository<>));

builder.Services.AddScoped<ITokenService, TokenService>();
builder.Services.AddScoped<IAuthService, AuthService>();
builder.Services.AddScoped<IComonService, CommonService>();
builder.Services.AddScoped<IConfigurationService, ConfigurationService>();
builder.Services.AddScoped<ICostumer, CostumerService>();
builder.Services.AddScoped<IDashboardService, DashboardService>();
builder.Services.AddScoped<IEnterpriseConfigurationService, EnterpriseConfigurationService>();
builder.Services.AddScoped<IInventoryService, InventoryService>();
builder.Services.AddScoped<IInvoicesServices, InvoicesServices>();
// Fully qualified because the web SDK's implicit usings also bring
// Microsoft.Extensions.Logging.ILogger into scope.
builder.Services.AddScoped<FacturacionApi.Features.Logger.ILogger, LoggerTransaccion>();
builder.Services.AddScoped<IMailService, MailService>();
builder.Services.AddScoped<IProductService, ProducService>();
builder.Services.AddScoped<ISARCorrelativeService, SARCorrelativeService>();

// Domain classes are injected by their concrete type, with no interface.
builder.Services.AddScoped<CommonDomain>();
builder.Services.AddScoped<CostumerDomain>();
builder.Services.AddScoped<DashboardDomain>();
builder.Services.AddScoped<EnterpriseConfigurationDomain>();
builder.Services.AddScoped<InventoryDomain>();
builder.Services.AddScoped<InvoiceDomain>();
builder.Services.AddScoped<ProductDomain>();
builder.Services.AddScoped<SARCorrelativeDomain>();
builder.Services.AddScoped<SupplierDomain>();

builder.Services.AddScoped<IChatBotService, ChatBotServices>();
builder.Services.AddScoped<IGetProducts, GetProducts>();

builder.Services.AddControllers();

var app = builder.Build();

// Scoped contexts cannot be taken from the root provider, so the startup work runs in its own
// scope.
using (var scope = app.Services.CreateScope())
{
    var facturacion = scope.ServiceProvider.GetRequiredService<FacturacionDbContext>();
    // EnsureCreatedAsync builds the schema from the model only when the database is missing or has
    // no tables. An existing schema is left unchanged.
    await facturacion.Database.EnsureCreatedAsync();
    await scope.ServiceProvider.GetRequiredService<AuthDbContext>().Database.EnsureCreatedAsync();
    // Seeding runs only after both schemas exist, because roles go to the auth store and the other
    // rows to the billing database.
    await SeedData.SeedAsync(facturacion, scope.ServiceProvider.GetRequiredService<RoleManager<IdentityRole>>());
}

// Authentication must run before authorization so that the authorization step sees the caller's
// claims.
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();

// Blocks until the host shuts down.
app.Run();

public partial class Program { }
