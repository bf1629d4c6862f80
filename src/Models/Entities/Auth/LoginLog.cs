/*
 * Login audit record. The email goes into Name, and the login moment, formatted with the server's
 * current culture, goes into Description.
 */
using chat.Models.Entities;
using System;

namespace FacturacionApi.Models.Entities.Auth
{
    public class LoginLog : BaseClass
    {
        public LoginLog()
        {
        }
        public LoginLog(string email)
        {
            Name = email;
            Description = "Login " + DateTime.Now.ToString();
            IsActive = true;
        }
    }
}
