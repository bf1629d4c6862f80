/*
 * Stores a log entry with message, source line, user, class, method name and warehouse number. The
 * DTO constructor copies the DTO fields and takes Date from ClockFactory, while the field-by-field
 * constructor does not set Date; GetLoggerByUserNameAndWarehouse later filters entries on User,
 * WareHouse and Date.
 */
using chat.Models.Entities;
using FacturacionApi.Features.Factorys;
using FacturacionApi.Features.Logger;

namespace FacturacionApi.Models.Entities.Logger
{
    public class Logger : BaseClass
    {
        public Logger()
        {
                
        }
        public Logger(LoggerDTO transaccion )
        {
            Message = transaccion.Message;
            Line = transaccion.Line;
            User = transaccion.User;
            Class = transaccion.Class;
            Metod = transaccion.Metod;
            WareHouse = transaccion.WareHouse;
            Date = ClockFactory.CreateActualDateTime();
            Name = "Logger";
            Description = "Logger";
            IsActive = true;
        }
        /// <summary>
        /// Date is not assigned here, so it keeps DateTime's default value unless the caller sets
        /// it afterwards.
        /// </summary>
        public Logger(string message,int line,string user, string @class, string metod,int wareHouse)
        {
            Message = message;
            Line = line;
            User = user;
            Class = @class;
            Metod = metod;
            WareHouse = wareHouse;
            Name = "Logger";
            Description = "Logger";
            IsActive = true;
        }
        public string Message { get; set; }
        public int Line { get; set; }
        public string User { get; set; }
        public string Class { get; set; }
        public string Metod { get; set; }
        /// <summary>
        /// An integer warehouse id rather than a navigation, compared directly by the logger
        /// specification.
        /// </summary>
        public int WareHouse { get; set; }
        public DateTime Date { get; set; }
    }
}
