/*
 * Carries a caller's enterprise, warehouse, email, numeric id and unique identifier string.
 */
namespace FacturacionApi.Features.Common
{
    public class UserRequest
    {
        public int enterprise { get; set; }
        public int warehouse { get; set; }
        public string email { get; set; }
        public int id { get; set; }
        public string userIdentifiquer { get; set; }
    }
}
