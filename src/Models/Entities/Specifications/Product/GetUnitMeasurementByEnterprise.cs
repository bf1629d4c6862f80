/*
 * Lists the active units of measurement whose EnterpriseId equals the given enterprise id.
 */
using FacturacionApi.Models.Entities.ProductsModel;
namespace FacturacionApi.Models.Entities.Specifications.Product
{
    public class GetUnitMeasurementByEnterprise : BaseSpecifications<UnitMeasurement>
    {
        public GetUnitMeasurementByEnterprise(int enterpriseId) : base(x => x.EnterpriseId == enterpriseId && x.IsActive == true)
        {

        }
    }
}
