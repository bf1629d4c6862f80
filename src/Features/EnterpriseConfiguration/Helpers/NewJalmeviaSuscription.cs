/*
 * Request body for AddNewJalmeviaSuscription; only contact is checked as required.
 */
namespace FacturacionApi.Features.EnterpriseConfiguration.Helpers
{
    public class NewJalmeviaSuscription
    {
        public string name { get; set; }
        public string contact { get; set; }
    }
}
