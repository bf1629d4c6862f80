using chat.Models.Entities;

namespace FacturacionApi.Models.Entities.Users
{
    /// <summary>
    /// What a user holds in one warehouse: role, point of sale and invoice range.
    /// </summary>
    public class UserPermisionDetail : BaseClass
    {
        public string Email { get; set; }
        public string Role { get; set; }
        public string UserId { get; set; }
        public int EnterpriseId { get; set; }
        public int WareHouseId { get; set; }
        public int PointOfSaleId { get; set; }
        public int CorrelativeId { get; set; }
        public Guid userUniqueIdentifiquer { get; set; }
    }
}
