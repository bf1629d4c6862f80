/*
 * Carries supplier fields between the client and the service; isCreating selects insert or update,
 * and userIdentifiquer is used to find the caller's enterprise through the token service.
 */
namespace FacturacionApi.Features.Supplier
{
    public class SupplierDTO
    {
        public string Name { get; set; }
        public string MiddleName { get; set; }
        public string RTN { get; set; }
        public string Address { get; set; }
        public string CellPhone { get; set; }
        public int Id { get; set; }
        public string userIdentifiquer { get; set; }
        public bool isCreating { get; set; }
    }
}
