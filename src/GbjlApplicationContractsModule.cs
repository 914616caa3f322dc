/*
 * Registers GbjlResource in the localization options with default culture en; the tests later look
 * it up there and read its base resource types.
 */
using Zalvotia.Ics.Gbjl.Localization;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.Gbjl
{
    public class GbjlApplicationContractsModule : AbpModule
    {
        #region Public Methods

        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            Configure<AbpLocalizationOptions>(options => options.Resources.Add<GbjlResource>("en"));
        }

        #endregion Public Methods
    }
}
