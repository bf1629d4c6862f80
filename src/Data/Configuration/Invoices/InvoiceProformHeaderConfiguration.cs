/*
 * Maps a proforma header to its lines. The lines have no navigation back, and deleting a header is
 * configured to cascade to them.
 */
using FacturacionApi.Models.Entities.Invoices;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace FacturacionApi.Data.Configuration.Invoices
{
    public class InvoiceProformHeaderConfiguration : IEntityTypeConfiguration<InvoiceProformHeader>
    {
        public void Configure(EntityTypeBuilder<InvoiceProformHeader> builder)
        {
            builder.HasMany<InvoiceProformLine>(o => o.ProformLine)
                .WithOne()
                .OnDelete(DeleteBehavior.Cascade);
        }
    }
}
