/*
 * EF Core mapping for Products: a required name capped at 100 characters, a required description
 * capped at 300, a fixed-precision price column and a category link.
 */
using chat.Models.Entities;
using FacturacionApi.Models.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace chat.Data.Configuration
{
    public class ProductsConfiguration : IEntityTypeConfiguration<Products>
    {
        public void Configure(EntityTypeBuilder<Products> builder)
        {
            builder.Property(p => p.Name).IsRequired().HasMaxLength(100);
            builder.Property(p => p.Description).IsRequired().HasMaxLength(300);
            // decimal(18,2) allows 16 digits before the point and 2 after.
            builder.Property(p => p.Price).HasColumnType("decimal(18,2)");
            // WithMany() is given no navigation, so Category exposes no collection of its
            // products.
            builder.HasOne(p => p.Category).WithMany().HasForeignKey(x => x.CategoryId);
        }
    }
}
