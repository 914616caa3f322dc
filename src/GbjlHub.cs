/*
 * SignalR hub that places each connection in a group named after the current tenant id when it
 * connects and takes it out when it disconnects. The event handlers send to these same groups.
 */
using Microsoft.AspNetCore.SignalR;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Volo.Abp.AspNetCore.SignalR;

namespace Zalvotia.Ics.Gbjl.SignalR
{
    public class GbjlHub : AbpHub
    {
        #region Private Fields

        private static ConcurrentDictionary<string, string[]> _dicConnectionImeis = new ConcurrentDictionary<string, string[]>();

        #endregion Private Fields
        #region Public Methods

        public override async Task OnConnectedAsync()
        {
            // A connection with no current tenant joins the group "", which is shared by all
            // tenantless connections.
            var tenantId = CurrentTenant.Id.HasValue ? CurrentTenant.Id.ToString() : "";
            await Groups.AddToGroupAsync(Context.ConnectionId, tenantId);

            await base.OnConnectedAsync();
        }

        public override async Task OnDisconnectedAsync(Exception exception)
        {
            var tenantId = CurrentTenant.Id.HasValue ? CurrentTenant.Id.ToString() : "";
            // The group name is computed again from CurrentTenant, so removal works only while it
            // still resolves to the tenant used at connect time.
            await Groups.RemoveFromGroupAsync(Context.ConnectionId, tenantId);

            await base.OnDisconnectedAsync(exception);
        }

        #endregion Public Methods
    }
}
