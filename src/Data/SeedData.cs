/*
 * Fills a new database with the fixed rows the rest of the code looks up: the three Identity
 * roles, three pay types, four tax types, a default customer and supplier, the outgoing-mail
 * configuration, and a default enterprise with its warehouse, location, category, unit and
 * global-discount product. Roles are checked one by one on every start. Everything else is written
 * only when the PayType table is empty, all in one SaveChangesAsync. Program calls SeedAsync once
 * at startup, after both contexts have created their schemas.
 */
using chat.Data;
using FacturacionApi.Features.Common;
using FacturacionApi.Features.Configuration;
using FacturacionApi.Models.Entities;
using FacturacionApi.Models.Entities.Invoices;
using FacturacionApi.Models.Entities.Location;
using FacturacionApi.Models.Entities.ProductsModel;
using FacturacionApi.Models.Entities.SupplierModel;
using FacturacionApi.Models.Entities.Users;
using Microsoft.AspNetCore.Identity;
using CommonConfiguration = FacturacionApi.Features.Common.Configuration;
using ConfigurationEntity = FacturacionApi.Models.Entities.Common.Configuration;
using ConfigurationDetail = FacturacionApi.Models.Entities.Common.ConfigurationDetail;

namespace FacturacionApi.Data
{
    /// <summary>
    /// Rows the code names by fixed id or name (Features/Common/Configuration.cs, Roles, ISVNames,
    /// Properties), written once into an empty database.
    /// </summary>
    public static class SeedData
    {
        public static async Task SeedAsync(FacturacionDbContext context, RoleManager<IdentityRole> roleManager)
        {
            // Each role is checked on its own, so a database that holds only some of them gets the
            // rest without duplicates.
            foreach (string role in new[] { Roles.SuperAdmin, Roles.Administrador, Roles.Vendedor })
            {
                if (!await roleManager.RoleExistsAsync(role))
                    await roleManager.CreateAsync(new IdentityRole(role));
            }

            // PayType stands for the whole seed: once it has any row nothing below runs, even if
            // one of the other tables is empty.
            if (context.PayType.Any())
                return;

            context.PayType.AddRange(
                new PayTipe { Id = CommonConfiguration.Efectivo, Name = "Efectivo", Description = "Efectivo", IsActive = true },
                new PayTipe { Id = CommonConfiguration.Credito, Name = "Credito", Description = "Credito", IsActive = true },
                new PayTipe { Id = CommonConfiguration.Bancos, Name = "Bancos", Description = "Bancos", IsActive = true });

            // Rate is stored as a multiplier, one plus the tax share: 1.15 and 1.18 for the two
            // taxed entries, and 1 for the exonerated and exempt ones.
            context.TaxTypes.AddRange(
                new TaxTypes { Id = ISVNames.ISVExoneradoId, Name = ISVNames.ISVExonerado, Description = ISVNames.ISVExonerado, Rate = 1, IsActive = true },
                new TaxTypes { Id = 2, Name = ISVNames.ISVExento, Description = ISVNames.ISVExento, Rate = 1, IsActive = true },
                new TaxTypes { Id = 3, Name = ISVNames.ISV15, Description = ISVNames.ISV15, Rate = 1.15M, IsActive = true },
                new TaxTypes { Id = 4, Name = ISVNames.ISV18, Description = ISVNames.ISV18, Rate = 1.18M, IsActive = true });

            // The default customer and supplier get fixed ids and "0" as RTN, and the empty
            // strings fill their remaining contact fields.
            context.Costumers.Add(new Costumers(Properties.DefaultCostumerName, Properties.DefaultCostumerName, "0",
                Properties.DefaultCostumerAddress, "", "") { Id = Properties.DefaultCostumerId });
            context.Supplier.Add(new Suppliers("Default", "Proveedor", "0", "", "") { Id = CommonConfiguration.DefaultSupplierId });

            var email = new ConfigurationEntity { Name = ConfigurationsName.Email, Description = "Correo saliente", IsActive = true };
            context.Configuration.Add(email);
            // The four detail rows point at the email header through the navigation, so its
            // generated id becomes their foreign key on save.
            foreach (string name in new[] { "SmtpServer", "SmtpPort", "Username", "Password" })
                context.ConfigurationDetail.Add(new ConfigurationDetail { Name = name, Description = name, IsActive = true, Configuration = email });

            // Enterprise, warehouse, location, category and unit are never added to the context
            // themselves. They come in through the product's navigation properties, and WareHouse
            // and Enterprise below those, so EF inserts the whole chain together with the product.
            var enterprise = new Enterprise("Default", "Default", "", "Default", "", "0", "Default") { Id = CommonConfiguration.DefaultEnterprise };
            var wareHouse = new WareHouse(enterprise.Id, "Default", "Default", "Default", "0", "", "") { Id = CommonConfiguration.DefaultWareHouse, Enterprise = enterprise };
            // The location has no fixed id. The product passes 0 as its localization id, and EF
            // takes the real key from the Localization navigation when it saves.
            var localization = new Localization("Default", wareHouse.Id) { WareHouse = wareHouse };
            var category = new ProductsCategory(enterprise.Id) { Id = CommonConfiguration.DefaultProductCategory };
            var unit = new UnitMeasurement(enterprise.Id, "Default") { Id = CommonConfiguration.DefaultUnitMeasurement };
            // The global-discount product is a service with price, cost and stock of 0, under the
            // exonerated tax.
            context.Products.Add(new Products("Descuento global", "Descuento global", 0, category.Id, ISVNames.ISVExoneradoId,
                0, unit.Id, "0", 0, 0, CommonConfiguration.DefaultSupplierId, true, enterprise.Id, wareHouse.Id)
            {
                Id = CommonConfiguration.DefaultProduct,
                Category = category,
                Localization = localization,
                UnitMeasurement = unit
            });

            // One save covers every seeded row, so on a relational provider they are written
            // together or not at all.
            await context.SaveChangesAsync();
        }
    }
}
