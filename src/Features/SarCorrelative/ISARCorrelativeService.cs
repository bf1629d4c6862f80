/*
 * Correlative contract for adding a correlative, reading correlatives and the point-of-sale and
 * talonario values for a user, and assigning a talonario to a user through a UserTalonario entity.
 */
using FacturacionApi.Features.Common;
using FacturacionApi.Features.EnterpriseConfiguration.Helpers;
using FacturacionApi.Models.Entities.Location;
using FacturacionApi.Models.Entities.Users;

namespace FacturacionApi.Features.SarCorrelative
{
    public interface ISARCorrelativeService
    {
        Task<Response> AddCorrelative(CorrelativeDTO correlative);
        Task<Response> GetCorrelative(string userId);
        Task<Response> GetPointOfSaleValues(string userId);
        Task<Response> GetTalonariosSarValues(string userId);
        Task<Response> AddNewUserTalonario(UserTalonario request);
    }
}
