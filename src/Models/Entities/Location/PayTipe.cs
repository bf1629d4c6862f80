/*
 * A payment type with no fields beyond those inherited from BaseClass.
 */
using chat.Models.Entities;
namespace FacturacionApi.Models.Entities.Location
{
    public class PayTipe : BaseClass
    {
        public PayTipe()
        {

        }
    }
}
