/*
 * Carries the enterprise form posted to AddEnterprise and returned by GetEnterprise; userId
 * identifies the caller on input only.
 */
namespace FacturacionApi.Features.EnterpriseConfiguration
{
    public class EnterpriseDTO
    {
        public string name { get; set; }
        public string comercialName { get; set; }
        public string city { get; set; }
        public string address { get; set; }
        public string rtn { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        public string userId { get; set; }
    }
}
