/*
 * Service result envelope: Data on success, Message on failure.
 */
using FacturacionApi.Features.Common;

namespace FacturacionApi.Features.Common
{
    public class Response
    {
        public string Message { get; set; }
        public object Data { get; set; }
    }
}
