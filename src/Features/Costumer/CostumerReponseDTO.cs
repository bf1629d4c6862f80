/*
 * Carries a customer id as a response payload.
 */
namespace FacturacionApi.Features.Costumer
{
    public class CostumerReponseDTO
    {
        public int CostumerId { get; set; }
    }
}
