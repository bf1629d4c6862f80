/*
 * Holds a printer name and a currency symbol, both set through the constructor and still writable
 * afterwards.
 */
using FacturacionApi.Models.Entities.Location;

namespace FacturacionApi.Features.Invoices
{
    public class Configuracion
    {
        public Configuracion(string impresora, string simboloMoneda)
        {
            Impresora = impresora;
            SimboloMoneda = simboloMoneda;

        }
        public string Impresora { get; set; }
        public string SimboloMoneda { get; set; }
    }
}
