/*
 * Entity Framework context for the ASP.NET Core Identity tables, keyed on the User entity.
 * Whichever constructor is used, OnConfiguring reads the AuthConnection string from
 * appsettings.json in the current working directory and points the context at SQL Server. Build
 * throws if that file is missing.
 */
using FacturacionApi.Models.Entities.Auth;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System.IO;

namespace FacturacionApi.Data
{
    public class AuthDbContext : IdentityDbContext<User>
    {

        public AuthDbContext()
        {

        }

        public AuthDbContext(DbContextOptions<AuthDbContext> options) : base(options)
        {

        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            var configuration = new ConfigurationBuilder()
              .SetBasePath(Directory.GetCurrentDirectory())
              .AddJsonFile("appsettings.json")
              .Build();

            var connectionString = configuration.GetConnectionString("AuthConnection");

            optionsBuilder.UseSqlServer(connectionString);
        }



    }
}
