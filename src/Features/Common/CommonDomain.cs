/*
 * Declares an empty class in the shared Common feature namespace.
 */
using FacturacionApi.Utils;
using System.Security.Claims;
using System.Security.Principal;

namespace FacturacionApi.Features.Common
{
    public class CommonDomain
    {

    }
}
