/*
 * Carries a correlative range request between the API and the domain checks: numeric bounds,
 * validity dates, the authorization code, the owning user and point of sale, and the full
 * dash-separated start and end strings.
 */
using FacturacionApi.Features.Common;

namespace FacturacionApi.Features.SarCorrelative
{
    public class CorrelativeDTO
    {
        public CorrelativeDTO()
        {
        }

        public int InitialCorrelative { get; set; }
        public int FinalCorrelative { get; set; }
        public DateTime InitialDate { get; set; }
        public DateTime FinalDate { get; set; }
        public int ActualCorrelative { get; set; }
        public string completeInitialCorrelative { get; set; }
        public string completeFinalCorrelative { get; set; }
        public string CAI { get; set; }
        public string userId { get; set; }
        public int PointOfSaleId { get; set; }
        public string? name { get; set; }
        public int Id { get; set; }
    }
}
