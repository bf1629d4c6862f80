/*
 * Matches suppliers by exact RTN with no IsActive or enterprise condition, so inactive suppliers
 * match too.
 */
using FacturacionApi.Models.Entities.Location;
using FacturacionApi.Models.Entities.SupplierModel;
namespace FacturacionApi.Models.Entities.Specifications.Suppliers
{
    public class GetSupplierByRTN : BaseSpecifications<SupplierModel.Suppliers>
    {
        public GetSupplierByRTN(string rtn) : base(x => x.RTN == rtn)
        {

        }
    }
}
