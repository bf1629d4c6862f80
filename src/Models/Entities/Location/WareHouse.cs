/*
 * Warehouse belonging to an Enterprise. It holds its fiscal identity (RTN, commercial name,
 * contact data), printing and label settings, a logo and its locations. The constructor starts a
 * new warehouse with automatic printing and reprint switched off, inventory active, and print name
 * and money symbol set to "NotConfigured".
 */
using chat.Models.Entities;
using FacturacionApi.Features.Factorys;
using System;
using System.Collections.Generic;

namespace FacturacionApi.Models.Entities.Location
{
    public class WareHouse: BaseClass
    {
        public WareHouse() { 
        }

        public WareHouse(int enterpriseId, string adress , string comercialName , string name , string rtn , string email , string cellphone) {
            EnterpriseId = enterpriseId;
            Adress = adress;
            Name = name;
            Description = "Added on " + DateTime.Now.ToString();
            IsActive = true;
            HasAutomaticPrint = false;
            PrintName = "NotConfigured";
            MoneySymbol = "NotConfigured";
            AllowReprint = false;
            ComercialName = comercialName;
            RTN = rtn;
            Email = email;
            Cellphone = cellphone;
            // Logo starts as a one-element array rather than null.
            Logo = new byte[] { 255 }; 
            HasInventoryActive = true;
        }

        public string Adress { get; set; }
        public int EnterpriseId { get; set; }
        public Enterprise Enterprise { get; set; }
        public bool HasAutomaticPrint { get; set; }
        public string PrintName { get; set; }
        public string MoneySymbol { get; set; }
        public bool AllowReprint { get; set; }
        public string ComercialName { get; set; }
        public string RTN { get; set; }
        public string Email { get; set; }
        public string Cellphone { get; set; }
        public IReadOnlyList<Localization> Locations { get; set; }
        public byte[] Logo { get; set; }
        public bool HasInventoryActive { get; set; }
        /// <summary>
        /// The constructor does not set HasEtiquetaAvailable, EtiquetaPrinter, Width or Height, so
        /// they keep their defaults of false, null and 0.
        /// </summary>
        public bool HasEtiquetaAvailable { get; set; }
        public string EtiquetaPrinter { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }


    }
}
