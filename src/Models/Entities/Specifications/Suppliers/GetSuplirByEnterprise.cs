/*
 * Lists an enterprise's active supplier link rows and loads each row's Suppliers navigation.
 */
using FacturacionApi.Models.Entities.SupplierModel;

namespace FacturacionApi.Models.Entities.Specifications.Suppliers
{
    public class GetSuplirByEnterprise : BaseSpecifications<SupplierEnterpriseDetail>
    {
        public GetSuplirByEnterprise(int enterpriseId) : base(x => x.EnterpriseId == enterpriseId && x.IsActive == true)
        {
            AddInclude(p => p.Suppliers);
        }

    }
}
