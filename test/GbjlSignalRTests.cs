/*
 * Runs the host in memory and checks that the Gbjl hub relays published records only to the right
 * clients. Each hub test connects clients over long polling, with a tenant in the query string,
 * and publishes events through IDistributedEventBus. Each client then awaits only its first
 * message. A third test inspects the registrations: the module's assembly must appear once among
 * MVC application parts, and GbjlResource must list AbpUiResource as a base.
 */
using Localization.Resources.AbpUi;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.EventBus.Distributed;
using Volo.Abp.Localization;
using Xunit;
using Zalvotia.Ics.Gbjl.Localization;
using Zalvotia.Ics.Gbjl.Records.Etos;

namespace Zalvotia.Ics.Gbjl.SignalR.Tests
{
    public class GbjlSignalRTests : IClassFixture<WebApplicationFactory<Program>>
    {
        #region Private Fields

        /// <summary>
        /// Bounds each wait for a first message, so a record that never arrives fails the test
        /// after five seconds instead of hanging.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(5);
        private readonly WebApplicationFactory<Program> _factory;

        #endregion Private Fields

        #region Public Constructors

        public GbjlSignalRTests(WebApplicationFactory<Program> factory)
        {
            _factory = factory;
        }

        #endregion Public Constructors

        #region Public Methods

        [Fact]
        public async Task DailyRecordsReachOnlyTheirTenant()
        {
            var tenantId = Guid.NewGuid();
            var tenantReceived = await ConnectAsync<GbjlDailyRecordEto>("ReceiveGbjlDailyRecord", tenantId);
            // The host client connects with no tenant and should get only the record that has no
            // tenant id.
            var hostReceived = await ConnectAsync<GbjlDailyRecordEto>("ReceiveGbjlDailyRecord", null);

            // The tenant record goes out first, so a host client that wrongly received it would
            // see a tenant id as its first message and fail the null check.
            await PublishAsync(new GbjlDailyRecordEto { TenantId = tenantId });
            await PublishAsync(new GbjlDailyRecordEto());

            Assert.Equal(tenantId, (await tenantReceived.WaitAsync(Timeout)).TenantId);
            Assert.Null((await hostReceived.WaitAsync(Timeout)).TenantId);
        }

        [Fact]
        public async Task PositionRecordsAreFiltered()
        {
            var tenantId = Guid.NewGuid();
            var received = await ConnectAsync<GbjlPositionRecordEto>("ReceiveGbjlPositionRecord", tenantId);

            // The first three records are ten seconds old, at 0,0, or at longitude 100; the test
            // expects each to be dropped, since the first message received must be the fourth,
            // with latitude 30.5.
            await PublishAsync(Position(tenantId, -10, 30, 120));
            await PublishAsync(Position(tenantId, 0, 0, 120));
            await PublishAsync(Position(tenantId, 0, 30, 100));
            await PublishAsync(Position(tenantId, 0, 30.5, 120.5));

            Assert.Equal(30.5, (await received.WaitAsync(Timeout)).Latitude);
        }

        [Fact]
        public void ModuleAddsItsPartOnceAndAbpUiAsBaseResource()
        {
            var parts = _factory.Services.GetRequiredService<ApplicationPartManager>().ApplicationParts;
            // Exactly one part may come from the module's assembly, so adding it twice fails here
            // just as leaving it out does.
            Assert.Single(parts.OfType<AssemblyPart>(), part => part.Assembly == typeof(GbjlSignalRModule).Assembly);
            var options = _factory.Services.GetRequiredService<IOptions<AbpLocalizationOptions>>().Value;
            // Get throws if GbjlResource was never added, which GbjlApplicationContractsModule
            // does.
            Assert.Contains(typeof(AbpUiResource), options.Resources.Get<GbjlResource>().BaseResourceTypes);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// The age is added as seconds to the local time, so -10 gives a record time ten seconds in
        /// the past.
        /// </summary>
        private static GbjlPositionRecordEto Position(Guid tenantId, int age, double latitude, double longitude)
        {
            return new GbjlPositionRecordEto { TenantId = tenantId, RecordTime = DateTime.Now.AddSeconds(age), Latitude = latitude, Longitude = longitude };
        }

        private Task PublishAsync<TEvent>(TEvent eventData)
        {
            return _factory.Services.GetRequiredService<IDistributedEventBus>().PublishAsync(eventData);
        }

        /// <summary>
        /// The outer task finishes once the client is connected and has joined its group; the inner
        /// one completes with the first message for the method, and TrySetResult ignores later
        /// ones.
        /// </summary>
        private async Task<Task<T>> ConnectAsync<T>(string methodName, Guid? tenantId)
        {
            // A null tenant leaves the parameter without a value, which Guid.TryParse in the stub
            // hub rejects, so that client connects as host.
            var connection = new HubConnectionBuilder()
                .WithUrl(new Uri(_factory.Server.BaseAddress, "ics-hubs/gbjl?__tenant=" + tenantId), options =>
                {
                    // The test server is reached only through its in-memory HTTP handler, so long
                    // polling is used rather than WebSockets.
                    options.Transports = HttpTransportType.LongPolling;
                    options.HttpMessageHandlerFactory = _ => _factory.Server.CreateHandler();
                })
                .Build();
            var first = new TaskCompletionSource<T>();
            // Registered before starting, so a message sent right after the connection opens is
            // not missed.
            connection.On<T>(methodName, message => first.TrySetResult(message));
            await connection.StartAsync();
            // An invocation is answered only after OnConnectedAsync joined the group.
            await Assert.ThrowsAsync<HubException>(() => connection.InvokeAsync("None"));
            return first.Task;
        }

        #endregion Private Methods
    }
}
