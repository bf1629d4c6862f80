/*
 * One row of the activity report, projected by GetReport from a stored log entry's user, method,
 * date and message.
 */
namespace FacturacionApi.Features.Logger
{
    public class LoggerRespond
    {
        public string name { get; set; }
        public string module { get; set; }
        public DateTime date { get; set; }
        public string message { get; set; }
    }
}
