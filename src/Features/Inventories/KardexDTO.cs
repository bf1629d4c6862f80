/*
 * Shapes the kardex report: a header describing the product and one ProductKardex row per
 * movement. Both start initialized, so neither is null on a new instance.
 */
namespace FacturacionApi.Features.Inventories
{
    public class KardexDTO
    {
        public List<ProductKardex> Kardex { get; set; } = new List<ProductKardex>();
        public KardexEncabezado Encabezado { get; set; } = new KardexEncabezado();
    }

    public class KardexEncabezado
    {
        public string Product { get; set; }
        public string Code { get; set; }
        public string Ubicacion { get; set; }
        public string Proveedor { get; set; }

    }

    /// <summary>
    /// Inbound movements fill the entrada fields and outbound movements fill the salida fields. The
    /// balance fields hold the running quantity and value after the row.
    /// </summary>
    public class ProductKardex
    {
        public int id { get; set; }
        public string fecha { get; set; }
        public string tipo { get; set; }
        public string descripcion { get; set; }
        public decimal costoUnitario { get; set; }
        public int entradaCantidad { get; set; }
        public decimal entradaValor { get; set; }
        public int salidaCantidad { get; set; }
        public decimal salidaValor { get; set; }
        public int balanceCantidad { get; set; }
        public decimal balanceValor { get; set; }
    }
}
