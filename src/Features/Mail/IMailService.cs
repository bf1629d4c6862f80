/*
 * Sends one mail for a given warehouse, returning a Response.
 */
using FacturacionApi.Features.Common;

namespace FacturacionApi.Features.Mail
{
    public interface IMailService
    {
        Task<Response> SendMail(MailDTO mail, int WarehouseId);
    }
}
