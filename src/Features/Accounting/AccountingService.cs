/*
 * Records an accounting transaction against a catalog account that is found by its code.
 * AddTransaccion resolves the account through a specification, queues a new transaction in the
 * unit of work and commits it. It reports the outcome in a Response: Data is set to Success when
 * the save succeeds, and otherwise a Spanish error Message is set.
 */
using FacturacionApi.Features.Common;
using FacturacionApi.Models.Entities.Accounting;
using FacturacionApi.Models.Entities.Specifications.Accounting;
using FacturacionApi.Models.Repositories.UnitOfWork;
using Microsoft.AspNetCore.Identity;
using System.Threading.Tasks;

namespace FacturacionApi.Features.Accounting
{
    public class AccountingService : IAccountingService
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IComonService _comonService;

        public AccountingService(IUnitOfWork unitOfWork,IComonService comonService)
        {
            _unitOfWork = unitOfWork;
            _comonService = comonService;
        }

        public async Task<Response> AddTransaccion(int Account, int total, int WareHouse, int type, string Message)
        {
            // Searches by account code, not by the catalog's primary key. The primary key is taken
            // from the result.
            var account = new GetAccountingByCode(Account);

            var result = await _unitOfWork.Repository<AccountCatalog>().GetByIdWithSpec(account);

            if (result == null)
            {
                return new Response() { Message = "No se pudo encontrar la cuenta contable" };
            }

            // The constructor takes its arguments in a different order from this method's
            // parameters: catalog Id, warehouse, type, total, then message.
            var transaccion = new AccountTransaccion(result.Id, WareHouse, type, total, Message);

            _unitOfWork.Repository<AccountTransaccion>().AddEntity(transaccion);

            var save = await _unitOfWork.Complete();

            // A row count above zero counts as success. A count of zero falls through to the error
            // response.
            if (save > 0)
            {
                return new Response() { Data = "Success" };
            }

            return new Response() { Message = "Error al tratar de guardar los datos" };
        }

    }
}
