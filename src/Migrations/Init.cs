/*
 * Reverses the Init migration by dropping its twenty tables one by one in Down. Tables are dropped
 * in a fixed order, because a database refuses to drop a table that another remaining table still
 * references by foreign key.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace FacturacionApi.Migrations
{
    /// <inheritdoc />
    public partial class Init : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The first group of drops appears to cover detail and transaction tables, which would
            // be removed before the tables they point to.
            migrationBuilder.DropTable(
                name: "CostumerWithEnterpriseDetail");

            migrationBuilder.DropTable(
                name: "InventaryTransaccion");

            migrationBuilder.DropTable(
                name: "InvoiceLine");

            migrationBuilder.DropTable(
                name: "PayInvoiceDetail");

            migrationBuilder.DropTable(
                name: "PointOfSale");

            migrationBuilder.DropTable(
                name: "SupplierEnterpriseDetail");

            migrationBuilder.DropTable(
                name: "UserPermisionDetail");

            migrationBuilder.DropTable(
                name: "Products");

            // Invoice is dropped after InvoiceLine and PayInvoiceDetail, so any keys from those
            // tables into it are already gone.
            migrationBuilder.DropTable(
                name: "Invoice");

            migrationBuilder.DropTable(
                name: "PayTypeEnterprise");

            migrationBuilder.DropTable(
                name: "Localization");

            migrationBuilder.DropTable(
                name: "ProductsCategories");

            migrationBuilder.DropTable(
                name: "Supplier");

            migrationBuilder.DropTable(
                name: "TaxTypes");

            migrationBuilder.DropTable(
                name: "UnitMeasurement");

            migrationBuilder.DropTable(
                name: "Costumers");

            migrationBuilder.DropTable(
                name: "InvoiceCorrelative");

            migrationBuilder.DropTable(
                name: "PayType");

            migrationBuilder.DropTable(
                name: "WareHouse");

            // Enterprise is dropped last, after every other table that might reference it.
            migrationBuilder.DropTable(
                name: "Enterprise");
        }
    }
}
