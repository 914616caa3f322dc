// Stand-in for the members used of Volo.Abp.AspNetCore, .Mvc, .SignalR and .MultiTenancy.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;
using Volo.Abp.MultiTenancy;

namespace Microsoft.AspNetCore.Builder
{
    public static class AbpApplicationBuilderExtensions
    {
        #region Public Methods

        public static IApplicationBuilder GetApplicationBuilder(this ApplicationInitializationContext context)
        {
            return context.ServiceProvider.GetRequiredService<IObjectAccessor<IApplicationBuilder>>().Value;
        }

        public static IWebHostEnvironment GetEnvironment(this ApplicationInitializationContext context)
        {
            return context.ServiceProvider.GetRequiredService<IWebHostEnvironment>();
        }

        public static void UseConfiguredEndpoints(this IApplicationBuilder app, Action<IEndpointRouteBuilder> configure)
        {
            app.UseEndpoints(configure);
        }

        public static async Task InitializeApplicationAsync(this IApplicationBuilder app)
        {
            app.ApplicationServices.GetRequiredService<ObjectAccessor<IApplicationBuilder>>().Value = app;
            await app.ApplicationServices.GetRequiredService<IAbpApplicationWithExternalServiceProvider>()
                .InitializeAsync(app.ApplicationServices);
        }

        public static IMvcBuilder AddApplicationPartIfNotExists(this IMvcBuilder builder, Assembly assembly)
        {
            if (!builder.PartManager.ApplicationParts.OfType<AssemblyPart>().Any(part => part.Assembly == assembly))
            {
                builder.PartManager.ApplicationParts.Add(new AssemblyPart(assembly));
            }
            return builder;
        }

        #endregion Public Methods
    }
}

namespace Volo.Abp.AspNetCore.Mvc
{
    public class AbpAspNetCoreMvcModule : AbpModule
    {
        #region Public Methods

        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddObjectAccessor<IApplicationBuilder>();
            context.Services.ExecutePreConfiguredActions(context.Services.AddMvc());
        }

        #endregion Public Methods
    }
}

namespace Volo.Abp.AspNetCore.SignalR
{
    public class AbpAspNetCoreSignalRModule : AbpModule
    {
        #region Public Methods

        /// <summary>
        /// Only adds SignalR services, whereas ABP's module also maps hubs by convention; here a
        /// hub is reachable only where some module maps it.
        /// </summary>
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSignalR();
        }

        #endregion Public Methods
    }

    public abstract class AbpHub : Hub
    {
        #region Protected Properties

        /// <summary>
        /// Reads the tenant only from the connection request's __tenant query parameter, whereas
        /// ABP takes it from its current-tenant service, which its tenant resolution sets.
        /// </summary>
        protected CurrentTenant CurrentTenant => new CurrentTenant
        {
            Id = Guid.TryParse(Context.GetHttpContext()?.Request.Query["__tenant"].ToString(), out var id) ? id : (Guid?)null
        };

        #endregion Protected Properties
    }
}

namespace Volo.Abp.MultiTenancy
{
    public class CurrentTenant
    {
        public Guid? Id { get; set; }
    }
}
