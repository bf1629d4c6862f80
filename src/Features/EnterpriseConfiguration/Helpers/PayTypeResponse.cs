/*
 * One enterprise pay account as built by GetPayTypes; Type holds the name of the linked generic
 * pay type.
 */
using System;

namespace FacturacionApi.Features.EnterpriseConfiguration.Helpers
{
    public class PayTypeResponse
    {
        public int id { get; set; }
        public string name { get; set; }
        public decimal total { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
    }
}
