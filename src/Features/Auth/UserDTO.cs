/*
 * Result returned by login and registration. The has* fields hold the strings "1" or "0" from
 * Properties rather than booleans. Token is the issued bearer token, and the two lists are filled
 * only by login.
 */
using System.Collections.Generic;
using FacturacionApi.Features.Common;

namespace FacturacionApi.Features.Auth
{
    public class UserDTO
    {
        public string Email { get; set; }
        public string UserName { get; set; }
        public string Token { get; set; }
        public string Name { get; set; }
        public string hasEnterprise { get; set; }
        public string hasWareHouse { get; set; }
        public string hasPointOfSale { get; set; }
        public string hasCorrelative { get; set; }
        public bool IsAdmin { get; set; }
        public string warehouseName { get; set; }
        public List<DropDownData> wareHouseList { get; set; }
        public string exceptionUserPermisionsList { get; set; }
    }
}
