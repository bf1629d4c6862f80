/*
 * Maps Invoice for Entity Framework. The status enum is stored as text, and the invoice owns its
 * lines.
 */
using FacturacionApi.Models.Entities.Invoices;
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace FacturacionApi.Data.Configuration.Invoices
{
    public class InvoiceConfiguration : IEntityTypeConfiguration<Invoice>
    {
        public void Configure(EntityTypeBuilder<Invoice> builder)
        {
           
            // Writes the enum member's name. Reading it back uses Enum.Parse, which throws when
            // the column holds text that matches no InvoiceStatus member.
            builder.Property(s => s.Status)
                .HasConversion(o => o.ToString(),
                    o => (InvoiceStatus)Enum.Parse(typeof(InvoiceStatus), o));


            // Lines have no navigation back to their invoice. Deleting an invoice is configured to
            // delete its lines.
            builder.HasMany<InvoiceLine>(o => o.InvoiceLines)
                .WithOne()
                .OnDelete(DeleteBehavior.Cascade);
        }
    }
}
