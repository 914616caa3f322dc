/*
 * ABP module that wires up the hub layer. Before services are built, it registers this assembly as
 * an MVC application part. It then makes the GbjlResource localization fall back to AbpUiResource.
 * After application initialization, it maps GbjlHub at "/ics-hubs/gbjl", with a 30-second poll
 * timeout for the long-polling transport.
 */
using Zalvotia.Ics.Gbjl.Localization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using System;
using Volo.Abp;
using Volo.Abp.AspNetCore.Mvc;
using Volo.Abp.AspNetCore.SignalR;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.Gbjl.SignalR
{
    /// <summary>
    /// These dependencies make ABP initialize the listed modules before this one, so the MVC
    /// builder and SignalR services exist when this module configures them.
    /// </summary>
    [DependsOn(typeof(GbjlApplicationContractsModule))]
    [DependsOn(typeof(AbpAspNetCoreMvcModule))]
    [DependsOn(typeof(AbpAspNetCoreSignalRModule))]
    public class GbjlSignalRModule : AbpModule
    {
        #region Public Methods

        public override void PreConfigureServices(ServiceConfigurationContext context)
        {
            // This is a pre-configure step because IMvcBuilder actions must be queued before MVC
            // is set up; the IfNotExists form keeps the assembly from being added twice.
            PreConfigure<IMvcBuilder>(mvcBuilder =>
            {
                mvcBuilder.AddApplicationPartIfNotExists(typeof(GbjlSignalRModule).Assembly);
            });
        }

        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            Configure<AbpLocalizationOptions>(options =>
            {
                // With the base type added, any key missing from GbjlResource is looked up in
                // AbpUiResource.
                options.Resources
                    .Get<GbjlResource>()
                    .AddBaseTypes(
                        typeof(global::Localization.Resources.AbpUi.AbpUiResource)
                    );
            });
        }

        public override void OnPostApplicationInitialization(ApplicationInitializationContext context)
        {
            var app = context.GetApplicationBuilder();
            var env = context.GetEnvironment();

            // This runs in OnPostApplicationInitialization, after every module's
            // OnApplicationInitialization, so the endpoint routing set up there already exists.
            app.UseConfiguredEndpoints(endpoints =>
           {
               endpoints.MapHub<GbjlHub>("/ics-hubs/gbjl", options =>
               {
                   // A long-polling request is held open for up to 30 seconds before it returns
                   // with no messages and the client polls again.
                   options.LongPolling.PollTimeout = TimeSpan.FromSeconds(30);
               });
           });
        }
        #endregion Public Methods
    }
}
