/*
 * A subscription record with a contact value; the full constructor copies the name into both Name
 * and Description and marks it active.
 */
using chat.Models.Entities;

namespace FacturacionApi.Models.Entities.Location
{
    public class NewJalmeviaSuscription : BaseClass
    {
        public NewJalmeviaSuscription()
        {

        }
        public NewJalmeviaSuscription(string name,string contact)
        { 
            Name = name;
            Description = name;
            IsActive = true;
            Contact = contact;
        }

        public string Contact { get; set; }

    }
}
