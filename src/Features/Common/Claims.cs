/*
 * Holds the claim type names shared across features, such as enterprise, warehouse, point of sale,
 * correlative, email, role and user id.
 */
namespace FacturacionApi.Features.Common
{
    public static class Claims
    {
        public static string Enterprise = "Enterprise";
        public static string WareHouse = "WareHouse";
        public static string PointOfSale = "PointOfSale";
        public static string Correlative = "Correlative";
        public static string Email = "email";
        public static string Role = "Role";
        public static string UserId = "UserId";
    }
}
