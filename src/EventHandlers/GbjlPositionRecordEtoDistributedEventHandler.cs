/*
 * Pushes distributed position events to the SignalR group of the event's tenant through the client
 * method "ReceiveGbjlPositionRecord", but only for recent records with coordinates above fixed
 * bounds. Any other event is dropped silently.
 */
using Zalvotia.Ics.Gbjl.Records.Etos;
using Microsoft.AspNetCore.SignalR;
using System;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EventBus.Distributed;

namespace Zalvotia.Ics.Gbjl.SignalR.EventHandlers
{
    public class GbjlPositionRecordEtoDistributedEventHandler : IDistributedEventHandler<GbjlPositionRecordEto>, ITransientDependency
    {
        #region Private Fields

        private readonly IHubContext<GbjlHub> _hubContext;

        #endregion Private Fields

        #region Public Constructors

        public GbjlPositionRecordEtoDistributedEventHandler(IHubContext<GbjlHub> hubContext)
        {
            _hubContext = hubContext;
        }
        #endregion Public Constructors

        #region Public Methods

        public async Task HandleEventAsync(GbjlPositionRecordEto eventData)
        {
            // A record passes only if it is under 5 seconds old by local DateTime.Now, with
            // Latitude above 0 and Longitude above 100; for example, one stamped 10:00:00 is sent
            // at 10:00:04 but dropped at 10:00:05.
            if (eventData.RecordTime.AddSeconds(5) > DateTime.Now && eventData.Latitude > 0 && eventData.Longitude > 100)
            {
                // The group name matches GbjlHub's naming, with "" for events that have no tenant.
                var tenantId = eventData.TenantId.HasValue ? eventData.TenantId.ToString() : "";
                await _hubContext.Clients.Group(tenantId).SendAsync("ReceiveGbjlPositionRecord", eventData);
            }
        }
        #endregion Public Methods
    }
}
