using chat.Models.Entities;

namespace FacturacionApi.Models.Entities.Users
{
    /// <summary>
    /// An exception to a user's role permissions.
    /// </summary>
    public class PermisionException : BaseClass
    {
    }

    /// <summary>
    /// A permission exception held by one user in one warehouse.
    /// </summary>
    public class PermisionExceptionDetail : BaseClass
    {
        public string UserId { get; set; }
        public int WareHouse { get; set; }
    }
}
