/*
 * Returns the server's current local time converted to the zone registered under the system id
 * Central America Standard Time.
 */
using FacturacionApi.Models.Entities;

namespace FacturacionApi.Features.Factorys
{
    public static class ClockFactory
    {
        public static DateTime CreateActualDateTime()
        {
            var cstZone = TimeZoneInfo.FindSystemTimeZoneById("Central America Standard Time");
            return TimeZoneInfo.ConvertTime(DateTime.Now, cstZone);
        }
    }
}
