/*
 * Company record holding contact details and an RTN, built on BaseClass; the full constructor sets
 * every field, switches accounting on and marks the record active.
 */
using chat.Models.Entities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FacturacionApi.Models.Entities.Location
{
    public class Enterprise : BaseClass
    {
        public Enterprise()
        {

        }
        public Enterprise(string city, string address, string cellPhone, string comercialName,
            string email, string rTN, string name)
        {
            City = city;
            Address = address;
            CellPhone = cellPhone;
            ComercialName = comercialName;
            Email = email;
            RTN = rTN;
            Name = name;
            // Description holds the local creation time as text in the current culture's format,
            // so it cannot be filtered as a date.
            Description = $"Added on {DateTime.Now}";
            HaveAccountingActive = true;
            IsActive = true;
        }
        public string City { get; set; }
        public string Address { get; set; }
        public string CellPhone { get; set; }
        public string ComercialName { get; set; }
        public string Email { get; set; }
        public bool HaveAccountingActive { get; set; }
        public string RTN { get; set; }
    }
}
