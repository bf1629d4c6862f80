/*
 * Request for AddPayEnterprise: id is a generic PayTipe id, and an empty description defaults to
 * name.
 */
namespace FacturacionApi.Features.EnterpriseConfiguration.Helpers
{
    public class PayTypeEnterpriseRequest
    {
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string userId { get; set; }
    }
}
