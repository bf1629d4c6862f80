/*
 * Gives the money fields of an invoice line the SQL Server type decimal(18,2). That type keeps two
 * decimal places and up to sixteen digits before the point, so a rate such as 0.155 cannot be
 * stored exactly.
 */
using FacturacionApi.Models.Entities.Invoices;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace FacturacionApi.Data.Configuration.Invoices
{
    public class InvoiceLinesConfiguration : IEntityTypeConfiguration<InvoiceLine>
    {
        public void Configure(EntityTypeBuilder<InvoiceLine> builder)
        {
            builder.Property(i => i.Price)
                  .HasColumnType("decimal(18,2)");

            builder.Property(i => i.TaxRate)
                     .HasColumnType("decimal(18,2)");

            builder.Property(i => i.TaxTotal)
                   .HasColumnType("decimal(18,2)");

            
        }
    }
}
