/*
 * An empty class; inside this namespace its name takes precedence over System.TimeZone.
 */
namespace FacturacionApi.Features.Common
{
    public class TimeZone
    {
    }
}
