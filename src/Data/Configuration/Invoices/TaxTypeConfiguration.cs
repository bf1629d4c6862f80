/*
 * Stores a tax type's rate as decimal(18,2), which keeps two decimal places, so a rate of 0.155
 * loses its third digit.
 */
using FacturacionApi.Models.Entities.Invoices;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace FacturacionApi.Data.Configuration.Invoices
{
    public class TaxTypeConfiguration : IEntityTypeConfiguration<TaxTypes>
    {
        public void Configure(EntityTypeBuilder<TaxTypes> builder)
        {
            builder.Property(i => i.Rate)
            .HasColumnType("decimal(18,2)");
        }
    }
}
