/*
 * Role names for Identity; Login and Register fall back to Vendedor.
 */
namespace FacturacionApi.Features.Common
{
    public static class Roles
    {
        public static string SuperAdmin = "SuperAdmin";
        public static string Administrador = "Administrador";
        public static string Vendedor = "Vendedor";
    }
}
