using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using chat.Data;

#nullable disable

namespace FacturacionApi.Migrations
{
    [DbContext(typeof(FacturacionDbContext))]
    [Migration("20221202011453_Init")]
    public partial class Init : Migration
    {
    }
}
