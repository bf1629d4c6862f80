using chat.Models.Entities;

namespace FacturacionApi.Models.Entities.Users
{
    /// <summary>
    /// Links a customer to an enterprise; one customer can belong to several enterprises.
    /// </summary>
    public class CostumersWithEnterpriseDetail : BaseClass
    {
        public CostumersWithEnterpriseDetail()
        {

        }

        public CostumersWithEnterpriseDetail(int enterpriseId, int costumerId)
        {
            EnterpriseId = enterpriseId;
            CostumersId = costumerId;
            Name = "Costumer";
            Description = $"Added on {DateTime.Now}";
            IsActive = true;
        }

        public int EnterpriseId { get; set; }
        public int CostumersId { get; set; }
        public Costumers Costumers { get; set; }
    }
}
