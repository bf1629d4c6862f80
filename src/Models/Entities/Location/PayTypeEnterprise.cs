/*
 * Links a payment type to an enterprise through both foreign keys and their navigations; the
 * enterprise payment-type specifications load these with PayTipe included.
 */
using chat.Models.Entities;

namespace FacturacionApi.Models.Entities.Location
{
    public class PayTypeEnterprise : BaseClass
    {
        public PayTypeEnterprise()
        {

        }
        public PayTypeEnterprise(int payType,int enterpriseId,string name,string description)
        {
            // The payType argument is stored as PayTipeId.
            PayTipeId = payType;
            EnterpriseId = enterpriseId;
            Name = name;
            Description = description;
            IsActive = true;
        }
        public int PayTipeId { get; set; }
        public PayTipe PayTipe { get; set; }
        public int EnterpriseId { get; set; }
        public Enterprise Enterprise { get; set; }
    }
}
