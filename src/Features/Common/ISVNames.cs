/*
 * Display names for the tax categories, plus the id of the exonerated category.
 */
namespace FacturacionApi.Features.Common
{
    public static class ISVNames
    {
        public static string ISVExento = "Exento";
        public static string ISVExonerado = "Exonerado";
        public static string ISV15 = "ISV 15%";
        public static string ISV18 = "ISV 18%";

        public static int ISVExoneradoId = 1;
    }
}
