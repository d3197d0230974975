// Stand-in for Plugin.Geolocator, the device's location service. The device's fix is read from
// GLAD_POSITION=lat,lon each time it is asked for; without that setting geolocation is off.
using System;
using System.Globalization;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public enum GeolocationError
    {
        PositionUnavailable,
        Unauthorized
    }

    /// <summary>
    /// Has only Latitude and Longitude; the real Plugin.Geolocator Position also carries Accuracy,
    /// Altitude and Timestamp.
    /// </summary>
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position)
        {
            Position = position;
        }

        public Position Position { get; }
    }

    public class PositionErrorEventArgs : EventArgs
    {
        public PositionErrorEventArgs(GeolocationError error)
        {
            Error = error;
        }

        public GeolocationError Error { get; }
    }

    public interface IGeolocator
    {
        event EventHandler<PositionEventArgs> PositionChanged;
        event EventHandler<PositionErrorEventArgs> PositionError;
        bool IsGeolocationEnabled { get; }
        Task<Position> GetPositionAsync(int timeoutMilliseconds);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new EnvironmentGeolocator();

        class EnvironmentGeolocator : IGeolocator
        {
            public event EventHandler<PositionEventArgs> PositionChanged;
            public event EventHandler<PositionErrorEventArgs> PositionError;

            static string Setting => Environment.GetEnvironmentVariable("GLAD_POSITION");

            public bool IsGeolocationEnabled => !string.IsNullOrWhiteSpace(Setting);

            /// <summary>
            /// timeoutMilliseconds is ignored because the fix is read at once from GLAD_POSITION;
            /// the real plugin waits up to that timeout.
            /// </summary>
            public Task<Position> GetPositionAsync(int timeoutMilliseconds)
            {
                var parts = (Setting ?? string.Empty).Split(',');
                if (parts.Length != 2
                    || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                    || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude))
                {
                    PositionError?.Invoke(this, new PositionErrorEventArgs(GeolocationError.PositionUnavailable));
                    throw new InvalidOperationException("GLAD_POSITION is not lat,lon");
                }

                var position = new Position { Latitude = latitude, Longitude = longitude };
                PositionChanged?.Invoke(this, new PositionEventArgs(position));
                return Task.FromResult(position);
            }
        }
    }
}
