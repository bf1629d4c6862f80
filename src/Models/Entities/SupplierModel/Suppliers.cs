/*
 * Defines a supplier, and the row that links a supplier id to an enterprise id. Both full
 * constructors mark the row active and stamp Description with the local time of creation.
 */
using chat.Models.Entities;

namespace FacturacionApi.Models.Entities.SupplierModel
{
    public class Suppliers : BaseClass
    {
        public Suppliers()
        {

        }

        public Suppliers(string name, string middleName, string rtn, string address, string cellPhone)
        {
            Name = name;
            MiddleName = middleName;
            RTN = rtn;
            Address = address;
            CellPhone = cellPhone;
            // DateTime.Now is local server time, formatted here with the current culture.
            Description = $"Added on {DateTime.Now}";
            IsActive = true;
        }

        public string MiddleName { get; set; }
        public string RTN { get; set; }
        public string Address { get; set; }
        public string CellPhone { get; set; }
    }

    /// <summary>
    /// Links a supplier to an enterprise.
    /// </summary>
    public class SupplierEnterpriseDetail : BaseClass
    {
        public SupplierEnterpriseDetail()
        {

        }

        public SupplierEnterpriseDetail(int enterpriseId, int supplierId)
        {
            EnterpriseId = enterpriseId;
            SuppliersId = supplierId;
            // Every link row gets the same Name, so only the two ids tell rows apart.
            Name = "Supplier";
            Description = $"Added on {DateTime.Now}";
            IsActive = true;
        }

        public int EnterpriseId { get; set; }
        public int SuppliersId { get; set; }
        public Suppliers Suppliers { get; set; }
    }
}
