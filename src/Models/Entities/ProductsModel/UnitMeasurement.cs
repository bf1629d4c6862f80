/*
 * A unit of measurement owned by one enterprise; the constructor copies the name into Description
 * too and marks the record active.
 */
using chat.Models.Entities;
using System.ComponentModel.DataAnnotations;

namespace FacturacionApi.Models.Entities.ProductsModel
{
    public class UnitMeasurement : BaseClass
    {
        public UnitMeasurement()
        {

        }
        public UnitMeasurement(int enterPriseId,string name)
        {
            EnterpriseId = enterPriseId;
            Name = name;
            Description = name;
            IsActive = true;
        }
        public int EnterpriseId { get; set; }
    }
}
