using System.Collections.Generic;

namespace Core
{
    /// <summary>
    /// The white-label settings that each app's Config supplies to the shared code.
    /// </summary>
    public interface IConfig
    {
        string BranchKey { get; }
        string AppIconName { get; }
        string BaseApiUrl { get; }
        string ApiKey { get; }
        string UrbanAirshipDevKey { get; }
        string UrbanAirshipDevSecret { get; }
        string UrbanAirshipProdKey { get; }
        string UrbanAirshipProdSecret { get; }
        string Theme { get; }
        bool HideExplore { get; }
        IDictionary<string, object> ThemeOverrides { get; }
    }
}
