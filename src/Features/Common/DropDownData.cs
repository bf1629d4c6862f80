/*
 * A value and display-label pair used for dropdown lists.
 */
using FacturacionApi.Features.Common;

namespace FacturacionApi.Features.Common
{
    public class DropDownData
    {
        public string value { get; set; }
        public string viewValue { get; set; }
    }
}
