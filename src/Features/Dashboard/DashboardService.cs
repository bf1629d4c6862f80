/*
 * Builds dashboard statistics from the invoices that a specification returns for the caller's
 * warehouse and the first day of the current month. It resolves the caller's permission detail
 * through the token service, checks it with DashboardDomain, and confirms the enterprise exists.
 * It then sums the invoice lines into totals and a recent-products list.
 */
using FacturacionApi.Features.Auth.TokenService;
using FacturacionApi.Features.Common;
using FacturacionApi.Models.Entities.Specifications.Dashboard;
using FacturacionApi.Models.Entities.Users;
using FacturacionApi.Models.Repositories.UnitOfWork;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;

namespace FacturacionApi.Features.Dashboard
{
    public class DashboardService : IDashboardService
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly ITokenService _tokenService;
        private readonly DashboardDomain _dashboardDomain;

        public DashboardService(IUnitOfWork unitOfWork,ITokenService tokenService,DashboardDomain dashboardDomain)
        {
            _unitOfWork = unitOfWork;
            _tokenService = tokenService;
            _dashboardDomain = dashboardDomain;
        }
        public async Task<Response> GetDashboard(string userId)
        {
            var userPermision = GetUserPermisionDetail(userId);

            var resultDomain = _dashboardDomain.isUserValid(userPermision);

            if (!string.IsNullOrEmpty(resultDomain.Message))
            {
                return resultDomain;
            }

            
            var enterprise = await _unitOfWork.Repository<Models.Entities.Location.Enterprise>().GetByIdAsync(userPermision.EnterpriseId);

            if(enterprise == null)
            {
                return new Response {Message = "Debe tener una empresa configurada para obtener estadisticas" };
            }

            //init total pay estimate and total 

            var now = DateTime.Now;
            // Local time is used: if now is the 15th at 14:30, the filter is the 1st of the same
            // month at midnight.
            var initDateFilter = new DateTime(now.Year, now.Month, 1);

            var spec = new GetInvoicesForDashboard(userPermision.WareHouseId, initDateFilter);

            var invoices = await _unitOfWork.Repository<Models.Entities.Invoices.Invoice>().GetAllWithSpec(spec);

            // A selection with no invoices gets a message rather than zero totals.
            if (!invoices.Any())
            {
                return new Response { Message = "No hay facturas creadas" };
            }


            decimal totalPay = 0, totalTax = 0,totalCostPrice = 0 ;
            var totalRecentProduct = new List<recentProducts>();
            foreach(var invoice in invoices)
            {
                foreach(var Line in invoice.InvoiceLines)
                {
                    // Price and cost are multiplied by quantity, but TaxTotal is added as stored
                    // for each line. A line with Price 10, Quantity 3, CostPrice 6 and TaxTotal 4
                    // adds 30 to totalPay, 18 to cost and 4 to tax.
                    totalPay += Line.Price * Line.Quantity;
                    totalTax += Line.TaxTotal;
                    totalCostPrice += Line.CostPrice * Line.Quantity;
                    totalRecentProduct.Add(new recentProducts { ProductName = Line.ProductName, Price = Line.Price, Quantity = Line.Quantity, Date = invoice.UpdateDate.ToShortDateString(), UpdateTime = invoice.UpdateDate });
                }
            }

            var result = new DashboardResponseDTO();
            result.totalTax = totalTax;
            result.totalPay = totalPay;
            result.invoicesCount = invoices.Count();
            // Lines are sorted newest invoice first, and lines of the same invoice keep their
            // original order because the sort is stable.
            result.recentProducts = totalRecentProduct.OrderByDescending(x => x.UpdateTime).ToList();

            // Users whose role is Roles.Vendedor see a profit of 0. Others see pay minus tax and
            // cost, which is 30 - (4 + 18) = 8 for the line above.
            result.estimatedProfit = userPermision.Role == Roles.Vendedor ? 0 : (totalPay - (totalTax + totalCostPrice));

            return new Response { Data= result};

        }

        private UserPermisionDetail GetUserPermisionDetail(string userId)
        {
            bool tokenResult = _tokenService.GetTokenResponse(userId);

            if (!tokenResult)
            {
                return new UserPermisionDetail();
            }

            return _tokenService.GetTokenInfo(userId);
        }



    }
}
