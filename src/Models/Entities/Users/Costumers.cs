/*
 * A customer with name, middle name, RTN, address, phone and email. The full constructor marks it
 * active and records the local creation time in Description.
 */
using chat.Models.Entities;

namespace FacturacionApi.Models.Entities.Users
{
    public class Costumers : BaseClass
    {
        public Costumers()
        {

        }

        public Costumers(string name, string middleName, string rtn, string address, string cellPhone, string email)
        {
            Name = name;
            MiddleName = middleName;
            RTN = rtn;
            Address = address;
            CellPhone = cellPhone;
            Email = email;
            // SeedData's default customer passes empty strings for phone and email.
            Description = $"Added on {DateTime.Now}";
            IsActive = true;
        }

        public string MiddleName { get; set; }
        public string RTN { get; set; }
        public string Address { get; set; }
        public string CellPhone { get; set; }
        public string Email { get; set; }
    }
}
