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

        /// <summary>
        /// Only recent, plausible positions are forwarded; others are dropped silently with no
        /// send.
        /// </summary>
        public async Task HandleEventAsync(GbjlPositionRecordEto eventData)
        {
            var data = eventData;
            // A record passes if its time is less than 5 seconds before local now, latitude is
            // above 0 and longitude above 100; RecordTime is compared against local time, so it
            // must be local too.
            if (data.RecordTime.AddSeconds(5) > DateTime.Now && data.Latitude > 0 && data.Longitude > 100)
            {
                var tenantId = data.TenantId.HasValue ? data.TenantId.ToString() : "";
                await _hubContext.Clients.Group(tenantId).SendAsync("ReceiveGbjlPositionRecord", data);
            }
        }
        #endregion Public Methods
    }
}
