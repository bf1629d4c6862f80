/*
 * Sets the column rules for customers. Name, MiddleName and RTN are each required and limited to
 * 50 characters. A null or longer value is rejected when the row is saved.
 */
using FacturacionApi.Models.Entities.Users;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace FacturacionApi.Data.Configuration.Users
{
    public class CostumersConfiguration : IEntityTypeConfiguration<Costumers>
    {
        public void Configure(EntityTypeBuilder<Costumers> builder)
        {
            builder.Property(p => p.Name)
            .IsRequired()
            .HasMaxLength(50);

            builder.Property(p => p.MiddleName)
           .IsRequired()
           .HasMaxLength(50);

            builder.Property(p => p.RTN)
           .IsRequired()
           .HasMaxLength(50);
        }
    }
}
