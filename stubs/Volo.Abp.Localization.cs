// Stand-in for the members used of Volo.Abp.Localization and Volo.Abp.UI.
using System;
using System.Collections.Generic;

namespace Volo.Abp.Localization
{
    public class AbpLocalizationOptions
    {
        public LocalizationResourceDictionary Resources { get; } = new LocalizationResourceDictionary();
    }

    public class LocalizationResourceDictionary : Dictionary<Type, LocalizationResource>
    {
        #region Public Methods

        /// <summary>
        /// The default culture name is ignored here, whereas ABP stores it on the resource as its
        /// default culture.
        /// </summary>
        public LocalizationResource Add<TResource>(string defaultCultureName)
        {
            var resource = new LocalizationResource();
            Add(typeof(TResource), resource);
            return resource;
        }

        public LocalizationResource Get<TResource>()
        {
            if (!TryGetValue(typeof(TResource), out var resource))
            {
                throw new AbpException("No localization resource " + typeof(TResource).FullName);
            }
            return resource;
        }

        #endregion Public Methods
    }

    public class LocalizationResource
    {
        public List<Type> BaseResourceTypes { get; } = new List<Type>();

        #region Public Methods

        public LocalizationResource AddBaseTypes(params Type[] types)
        {
            BaseResourceTypes.AddRange(types);
            return this;
        }

        #endregion Public Methods
    }
}

namespace Localization.Resources.AbpUi
{
    public class AbpUiResource
    {
    }
}
