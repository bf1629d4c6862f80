/*
 * Lists active warehouses whose EnterpriseId matches the given enterprise, with no related data
 * loaded.
 */
using FacturacionApi.Models.Entities.Location;

namespace FacturacionApi.Models.Entities.Specifications.Enterprise
{
    public class GetWarehousesByEnterprise : BaseSpecifications<WareHouse>
    {
        public GetWarehousesByEnterprise(int enterprise) : base(x=> x.EnterpriseId == enterprise && x.IsActive == true)
        {

        }
    }
}
