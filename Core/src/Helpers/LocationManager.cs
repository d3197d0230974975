/*
 * Wraps the cross-platform geolocator: the first GetLocationAsync call hooks the position events
 * and asks for one fix. After that, CurrentPosition returns the last fix, whether it came from
 * that request or from a PositionChanged event. Later calls to GetLocationAsync do nothing,
 * because the initialized flag is set before any other check.
 */
using System;
using System.Threading.Tasks;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;

namespace Core.Helpers
{
    public class LocationManager
    {
        private IGeolocator locator;
        /// <summary>
        /// Stays null until a fix arrives; a request that is skipped or fails leaves it unchanged.
        /// </summary>
        private Position currentPosition;
        private bool initialized = false;

        public LocationManager()
        {
            
        }

        void Locator_PositionError(object sender, PositionErrorEventArgs e)
        {
            if (e.Error == GeolocationError.PositionUnavailable)
            {
            }
            else if (e.Error == GeolocationError.Unauthorized)
            {
            }
        }

        void Locator_PositionChanged(object sender, PositionEventArgs e)
        {
            currentPosition = e.Position;
        }

        public async Task GetLocationAsync()
        {
            if (!initialized)
            {
                if (locator == null)
                {
                    // This is set before the enabled check and the request, so a first call that
                    // returns early or throws is not repeated by later calls.
                    initialized = true;
                    locator = CrossGeolocator.Current;
                    locator.PositionChanged += Locator_PositionChanged;
                    locator.PositionError += Locator_PositionError;
                }

                if (!locator.IsGeolocationEnabled)
                    return;

                try
                {

                    // Waits up to 5000 milliseconds for one fix. Any exception is reported as a
                    // warning and swallowed, so callers never see it and the previous position is
                    // kept.
                    currentPosition = await locator.GetPositionAsync(5000);
                }
                catch (Exception ex)
                {
                    Xamarin.Insights.Report(ex, Xamarin.Insights.Severity.Warning);
                }

            }
        }

        public Position CurrentPosition
        {
            get
            {
                return currentPosition;
            }
        }

    }
}
