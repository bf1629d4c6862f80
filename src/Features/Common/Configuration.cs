/*
 * Mutable static default ids shared across the application: payment type ids 1 to 3, plus default
 * supplier, customer, enterprise, warehouse, unit, category and product ids.
 */
using FacturacionApi.Features.Common;
namespace FacturacionApi.Features.Common
{
    public static class Configuration
    {
        public static int DefaultSupplierId = 1;

        public static int Efectivo = 1;
        public static int Credito = 2;
        public static int Bancos = 3;

        public static int DefaultCostumerRtn = 1;

        public static int DefaultEnterprise = 10;
        public static int DefaultWareHouse = 10;
        public static int DefaultUnitMeasurement = 30;
        public static int DefaultProductCategory = 12;
        public static int DefaultProduct = 4;
    }
}
