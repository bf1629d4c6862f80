/*
 * Carries the fields of one activity log entry: the message, source line, user, class, method and
 * warehouse. CreateLogerTransaccion hands it to the Logger entity constructor, and the @ prefix
 * lets the reserved word class serve as a parameter name.
 */
namespace FacturacionApi.Features.Logger
{
    public class LoggerDTO
    {
        public LoggerDTO() { }
        public LoggerDTO(string message, int line, string user, string @class, string metod, int wareHouse)
        {
            Message = message;
            Line = line;
            User = user;
            Class = @class;
            Metod = metod;
            WareHouse = wareHouse;
        }
        public string Message { get; set; }
        public int Line { get; set; }
        public string User { get; set; }
        public string Class { get; set; }
        public string Metod { get; set; }
        public int WareHouse { get; set; }
    }
}
