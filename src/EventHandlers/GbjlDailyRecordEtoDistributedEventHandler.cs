/*
 * Forwards each distributed daily-record event to the SignalR connections of the event's tenant by
 * calling the client method "ReceiveGbjlDailyRecord" with the event as payload. Groups are the
 * tenant groups that GbjlHub joins connections to when they connect.
 */
using Zalvotia.Ics.Gbjl.Records.Etos;
using Microsoft.AspNetCore.SignalR;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EventBus.Distributed;

namespace Zalvotia.Ics.Gbjl.SignalR.EventHandlers
{
    public class GbjlDailyRecordEtoDistributedEventHandler : IDistributedEventHandler<GbjlDailyRecordEto>, ITransientDependency
    {
        #region Private Fields

        private readonly IHubContext<GbjlHub> _hubContext;

        #endregion Private Fields

        #region Public Constructors

        public GbjlDailyRecordEtoDistributedEventHandler(IHubContext<GbjlHub> hubContext)
        {
            _hubContext = hubContext;
        }
        #endregion Public Constructors

        #region Public Methods

        public async Task HandleEventAsync(GbjlDailyRecordEto eventData)
        {
            // This must build the group name exactly as GbjlHub does; a null TenantId becomes "",
            // so host events reach only connections opened without a tenant.
            var tenantId = eventData.TenantId.HasValue ? eventData.TenantId.ToString() : "";
            await _hubContext.Clients.Group(tenantId).SendAsync("ReceiveGbjlDailyRecord", eventData);
        }
        #endregion Public Methods
    }
}
