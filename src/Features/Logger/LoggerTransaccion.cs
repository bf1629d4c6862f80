/*
 * Records activity log entries and builds the activity report over them through the unit of work.
 * GetReport first requires the requesting user to hold the super admin role, then picks the users
 * to report on. It queries each user's entries within the date range and projects them into
 * LoggerRespond rows sorted newest first.
 */
using FacturacionApi.Features.Common;
using FacturacionApi.Features.Invoices;
using FacturacionApi.Models.Entities.Specifications.Logger;
using FacturacionApi.Models.Entities.Specifications.Users;
using FacturacionApi.Models.Repositories.UnitOfWork;

namespace FacturacionApi.Features.Logger
{
    public class LoggerTransaccion : ILogger
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IComonService _comomService;

        public LoggerTransaccion(IUnitOfWork unitOfWork, IComonService comomService)
        {
            _unitOfWork = unitOfWork;
            _comomService = comomService;
        }

        /// <summary>
        /// Adds the entry and saves it immediately with Complete, so each log call is its own save;
        /// the returned Message is always empty.
        /// </summary>
        public async Task<Response> CreateLogerTransaccion(LoggerDTO transaccion)
        {
            var transaccionLogger = new Models.Entities.Logger.Logger(transaccion);
            _unitOfWork.Repository<FacturacionApi.Models.Entities.Logger.Logger>().AddEntity(transaccionLogger);
            await _unitOfWork.Complete();
            return new Response
            {
                Message = string.Empty
            };
        }

        public async Task<Response> GetReport(InvoiceReportRequest request)
        {

            var loggedUser = _comomService.GetUserPermisionDetail(request.userId);
            var isSuper = _comomService.VerifyIfUserHasThisAccess(
                _comomService.GetSuperAdminRole(), loggedUser.Role);
            // A non-empty Message means the access check failed, and that Response becomes the
            // report's result.
            if (!String.IsNullOrEmpty(isSuper.Message))
            {
                return isSuper;
            }


            List<Models.Entities.Users.UserPermisionDetail> userList = await GetUserFilter(request.userFilter,
                        loggedUser.UserId, loggedUser.WareHouseId, loggedUser);



            var activityList = new List<Models.Entities.Logger.Logger>();
            // Extends the final date to 23:59:59 of that day so entries from the last day are
            // included, while the initial date starts at midnight.
            DateTime Final = request.finalDate.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
            foreach (var user in userList)
            {
                // Users with no Name are skipped because entries are looked up by user name. Each
                // query is also limited to the requesting user's warehouse, not the listed user's.
                if (!String.IsNullOrEmpty(user.Name))
                {
                    var getlogger = new GetLoggerByUserNameAndWarehouse(user.Name, loggedUser.WareHouseId, request.initialDate.Date, Final);
                    var logger = await _unitOfWork.Repository<FacturacionApi.Models.Entities.Logger.Logger>().GetAllWithSpec(getlogger);
                    activityList.AddRange(logger);
                }
            }



            var returnValue = new List<LoggerRespond>();
            foreach (var logger in activityList)
            {

                returnValue.Add(new LoggerRespond
                {
                    name = logger.User,
                    module = logger.Metod,
                    date = logger.Date,
                    message = logger.Message
                });
            }


            // Data holds a deferred ordering of the rows, newest date first.
            return new Response
            {
                Message = "",
                Data = returnValue.OrderByDescending(x => x.date)
            };

        }

        /// <summary>
        /// Chooses whom to report on. Properties.DefaultFilter selects every user with permissions
        /// on the warehouse. Any other non-empty value looks up one user by unique identifier and
        /// keeps the first match. A null or empty filter falls back to the requesting user alone.
        /// </summary>
        private async Task<List<Models.Entities.Users.UserPermisionDetail>> GetUserFilter(string userFilter, string userId, int warehouseId, Models.Entities.Users.UserPermisionDetail loggedUser)
        {

            List<Models.Entities.Users.UserPermisionDetail> UserList = new List<Models.Entities.Users.UserPermisionDetail>();
            if (userFilter == Properties.DefaultFilter)
            {
                var getPermisions = new GetUserPermisionsByWareHouse(warehouseId);
                var userPermision = await _unitOfWork.Repository<Models.Entities.Users.UserPermisionDetail>().GetAllWithSpec(getPermisions);
                foreach (var user in userPermision)
                {
                    UserList.Add(user);
                }
            }
            else if (!String.IsNullOrEmpty(userFilter))
            {
                var getUserPermisions = new GetUserPermisionDetailByUniqueIdentifiquer(userFilter);
                var userPermision = await _unitOfWork.Repository<Models.Entities.Users.UserPermisionDetail>().GetAllWithSpec(getUserPermisions);
                // An unknown identifier adds nobody, so the report comes back empty.
                if (userPermision != null && userPermision.Any())
                {
                    UserList.Add(userPermision.FirstOrDefault());
                }


            }
            else
            {
                UserList.Add(loggedUser);
            }

            return UserList;
        }
    }
}
