/*
 * Sets the column rules for product categories. Name is required with at most 100 characters, and
 * Description is required with at most 250 characters.
 */
using FacturacionApi.Models.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace chat.Data.Configuration
{
    public class ProductsCategoryConfiguration : IEntityTypeConfiguration<ProductsCategory>
    {
        public void Configure(EntityTypeBuilder<ProductsCategory> builder)
        {
            builder.Property(p => p.Name)
           .IsRequired()
           .HasMaxLength(100);

            builder.Property(p => p.Description)
         .IsRequired()
         .HasMaxLength(250);

        }

        
    }
}
