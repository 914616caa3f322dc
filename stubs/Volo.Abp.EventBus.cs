// Stand-in for Volo.Abp.EventBus, delivering in process as with no broker.
using Microsoft.Extensions.DependencyInjection;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.EventBus.Distributed
{
    public interface IDistributedEventHandler<in TEvent>
    {
        Task HandleEventAsync(TEvent eventData);
    }

    public interface IDistributedEventBus
    {
        Task PublishAsync<TEvent>(TEvent eventData);
    }

    public class LocalDistributedEventBus : IDistributedEventBus, ISingletonDependency
    {
        #region Private Fields

        private readonly IServiceScopeFactory _serviceScopeFactory;

        #endregion Private Fields

        #region Public Constructors

        public LocalDistributedEventBus(IServiceScopeFactory serviceScopeFactory)
        {
            _serviceScopeFactory = serviceScopeFactory;
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// A handler that throws stops the later ones here, whereas ABP runs every handler and
        /// rethrows the collected exceptions afterwards.
        /// </summary>
        public async Task PublishAsync<TEvent>(TEvent eventData)
        {
            using var scope = _serviceScopeFactory.CreateScope();
            foreach (var handler in scope.ServiceProvider.GetServices<IDistributedEventHandler<TEvent>>())
            {
                await handler.HandleEventAsync(eventData);
            }
        }

        #endregion Public Methods
    }
}
