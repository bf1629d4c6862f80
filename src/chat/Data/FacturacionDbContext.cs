/*
 * Entity Framework context for the billing database. It exposes products, invoices and proformas,
 * customers, suppliers, payments, discounts, settings, accounting, permissions and logs, each as a
 * DbSet. Like the Identity context, it reads its connection string from appsettings.json in the
 * working directory, here under DefaultConnection. Model building first applies every entity
 * configuration class in this assembly, then adds a unique index on customer RTN, and finally
 * forces Restrict on all foreign keys. That order decides which delete rules take effect.
 */
using chat.Data.Configuration;
using FacturacionApi.Models.Entities;
using FacturacionApi.Models.Entities.Accounting;
using FacturacionApi.Models.Entities.Auth;
using FacturacionApi.Models.Entities.Common;
using FacturacionApi.Models.Entities.Inventories;
using FacturacionApi.Models.Entities.Invoices;
using FacturacionApi.Models.Entities.Location;
using FacturacionApi.Models.Entities.Logger;
using FacturacionApi.Models.Entities.ProductsModel;
using FacturacionApi.Models.Entities.SupplierModel;
using FacturacionApi.Models.Entities.Users;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;

namespace chat.Data
{
    public class FacturacionDbContext : DbContext
    {

        /// <summary>
        /// Leaves all provider setup to OnConfiguring.
        /// </summary>
        public FacturacionDbContext() : base()
        {

        }

        /// <summary>
        /// OnConfiguring still runs after these options are applied, and it sets the SQL Server
        /// connection from appsettings.json.
        /// </summary>
        public FacturacionDbContext(DbContextOptions<FacturacionDbContext> options) : base(options)
        {

        }

        public virtual DbSet<Products> Products { get; set; }

        public virtual DbSet<ProductsCategory> ProductsCategories { get; set; }

        public virtual DbSet<Invoice> Invoice { get; set; }

        public virtual DbSet<InvoiceLine> InvoiceLine { get; set; }

        public virtual DbSet<WareHouse> WareHouse { get; set; }

        public virtual DbSet<Enterprise> Enterprise { get; set; }

        public virtual DbSet<Localization> Localization { get; set; }

        public virtual DbSet<Costumers> Costumers { get; set; }

        public virtual DbSet<PointOfSale> PointOfSale { get; set; }

        public virtual DbSet<InvoiceCorrelative> InvoiceCorrelative { get; set; }

        public virtual DbSet<UserPermisionDetail> UserPermisionDetail { get; set; }

        public virtual DbSet<CostumersWithEnterpriseDetail> CostumerWithEnterpriseDetail { get; set; }

        public virtual DbSet<TaxTypes> TaxTypes { get; set; }

        public virtual DbSet<UnitMeasurement> UnitMeasurement { get; set; }

        public virtual DbSet<InventaryTransaccion> InventaryTransaccion { get; set; }

        public virtual DbSet<Suppliers> Supplier { get; set; }

        public virtual DbSet<SupplierEnterpriseDetail> SupplierEnterpriseDetail { get; set; }

        public virtual DbSet<PayTipe> PayType { get; set; }

        public virtual DbSet<PayTypeEnterprise> PayTypeEnterprise { get; set; }

        public virtual DbSet<PayInvoiceDetail> PayInvoiceDetail { get; set; }

        public virtual DbSet<LoginLog> LoginLog { get; set; }

        public virtual DbSet<NewJalmeviaSuscription> NewJalmeviaSuscription { get; set; }

        public virtual DbSet<Discount> Discount { get; set; }

        public virtual DbSet<DiscountDetail> DiscountDetail { get; set; }
        public virtual DbSet<InvoiceProformHeader> InvoiceProformHeader { get; set; }

        public virtual DbSet<InvoiceProformLine> InvoiceProformLine { get; set; }

        /// <summary>
        /// The name is fully qualified because, inside namespace chat.Data, the bare name
        /// Configuration resolves to the chat.Data.Configuration namespace.
        /// </summary>
        public virtual DbSet<FacturacionApi.Models.Entities.Common.Configuration> Configuration { get; set; }

        public virtual DbSet<ConfigurationDetail> ConfigurationDetail { get; set; }

        public virtual DbSet<ConfigurationDetailWarehouse> ConfigurationDetailWareHouse { get; set; }

        public virtual DbSet<AccountingGroup> AccountingGroup { get; set; }

        public virtual DbSet<AccountCatalog> AccountingCatalog { get; set; }

        public virtual DbSet<Logger> Logger { get; set; }

        public virtual DbSet<PermisionExceptionDetail> PermisionExceptionDetail { get; set; }

        public virtual DbSet<PermisionException> PermisionException { get; set; }







        /// <summary>
        /// Reads appsettings.json from the current working directory each time a context instance
        /// is configured. Build throws if the file is missing.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {


            var configuration = new ConfigurationBuilder()
               .SetBasePath(Directory.GetCurrentDirectory())
               .AddJsonFile("appsettings.json")
               .Build();
            var connectionString = configuration.GetConnectionString("DefaultConnection");

            optionsBuilder.UseSqlServer(connectionString);

        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // The base call runs first so that the configuration classes applied next are layered
            // on top of its defaults.
            base.OnModelCreating(modelBuilder);
            // Registers every IEntityTypeConfiguration<T> in the assembly that contains this
            // context. A new configuration class therefore takes effect without being listed here.
            modelBuilder.ApplyConfigurationsFromAssembly(Assembly.GetExecutingAssembly());

            // Saving two customers with the same RTN makes SaveChanges fail with a
            // unique-constraint error from the database.
            modelBuilder.Entity<Costumers>()
                .HasIndex(u => u.RTN)
                .IsUnique();


            // This runs last, so it replaces every delete rule set above, including cascades
            // declared by configuration classes. Deleting a row that still has dependents is
            // rejected until those dependents are removed first.
            foreach (var relationship in modelBuilder.Model.GetEntityTypes().SelectMany(e => e.GetForeignKeys()))
                relationship.DeleteBehavior = DeleteBehavior.Restrict;
        }

    }
}
