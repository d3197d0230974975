/*
 * Supplies fixed app settings through the Core.IConfig interface: a URI scheme, service keys and
 * secrets, the API base address, an icon name and theming values. Each property except
 * ThemeOverrides returns a literal.
 */
using System.Collections.Generic;

using Xamarin.Forms;

namespace Glad
{
    public class Config : Core.IConfig
    {
        #region IConfig Implementation
        #region itunes
        /// <summary>
        /// Being const, it is read as Config.UriScheme without an instance, and its value is copied
        /// into calling code when that code is compiled.
        /// </summary>
        public const string UriScheme = "comgarvovanquamelia";
        #endregion

        #region Branch
        public string BranchKey { get { return "BRANCH_KEY_PLACEHOLDER"; } }

        #endregion

        #region Misc
        public string AppIconName { get { return "Berkshire"; } }
        #endregion

        #region API
        public string BaseApiUrl { get { return "https://api.app-backend.example"; } }
        public string ApiKey { get { return "API_KEY_PLACEHOLDER"; } }
        #endregion

        #region Urban Airship
        /// <summary>
        /// Separate key and secret pairs for development and production; this class does not choose
        /// between them.
        /// </summary>
        public string UrbanAirshipDevKey { get { return "URBAN_AIRSHIP_DEV_KEY_PLACEHOLDER"; } }
        public string UrbanAirshipDevSecret { get { return "URBAN_AIRSHIP_DEV_SECRET_PLACEHOLDER"; } }

        public string UrbanAirshipProdKey { get { return "URBAN_AIRSHIP_PROD_KEY_PLACEHOLDER"; } }
        public string UrbanAirshipProdSecret { get { return "URBAN_AIRSHIP_PROD_SECRET_PLACEHOLDER"; } }
        #endregion

        #region Theming
        public string Theme { get { return "silver"; } }
        public bool HideExplore { get { return false; } }
        public IDictionary<string, object> ThemeOverrides
        {
            // Builds a new dictionary on every read, so a caller can change the returned copy
            // without affecting later reads.
            get
            {  
                Dictionary<string, object> overrides = new Dictionary<string, object>();
                overrides["SplashTextColor"] = Color.Black;

                return overrides;
            }
        }
        #endregion
        #endregion
    }
}
