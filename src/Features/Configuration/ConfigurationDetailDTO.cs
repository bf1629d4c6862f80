/*
 * Carries one configuration setting as a name and its warehouse-specific value.
 */
namespace FacturacionApi.Features.Configuration
{
    public class ConfigurationDetailDTO
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
