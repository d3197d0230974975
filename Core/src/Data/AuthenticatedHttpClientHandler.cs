/*
 * Adds fixed API headers to every outgoing request: version, key, a JSON device description of
 * screen width, height and scale, and the platform name. A JSON location header is added only when
 * a current position is known. If the request already carries an Authorization header, its
 * parameter is replaced by a token from the supplied delegate, and the scheme is kept. The request
 * is then sent by the native base handler with GZip decompression turned on.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using ModernHttpClient;
using System.Net;

namespace Core.Data
{
    public class AuthenticatedHttpClientHandler : NativeMessageHandler
    {
        private readonly Func<Task<string>> getToken;

        public AuthenticatedHttpClientHandler(Func<Task<string>> getToken)
        {
            // The delegate is required up front because SendAsync calls it without a null check
            // whenever a request carries an Authorization header.
            if (getToken == null)
                throw new ArgumentNullException("getToken");

            AutomaticDecompression = DecompressionMethods.GZip;

            // Assign the delegate to the internal variable
            this.getToken = getToken;

        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Read before any header is added; only its presence and its scheme are used, and its
            // parameter is overwritten below.
            var authHeader = request.Headers.Authorization;

            request.Headers.Add("X-API-VERSION", "2.1");
            request.Headers.Add("X-API", App.Instance.Config.ApiKey);
            request.Headers.Add("X-DEVICE",
                JsonConvert.SerializeObject(
                new {
                    width = App.Instance.ScreenSize.Width,
                    height = App.Instance.ScreenSize.Height,
                    scale = App.Instance.Scale
                }));
            request.Headers.Add("X-APP-PLATFORM", Device.OnPlatform("ios","android","windows"));

            // Both the location service and its position are checked, so requests made before a
            // fix exists simply go out without X-LOCATION.
            if (App.Instance.Location != null && App.Instance.Location.CurrentPosition != null) {
                var location = App.Instance.Location.CurrentPosition;

                request.Headers.Add("X-LOCATION", JsonConvert.SerializeObject(
                    new {
                        latitude = location.Latitude,
                        longitude = location.Longitude
                    }));
            }

            // See if a authorization header with a bearer token was passed
            // If not, just pass the request to the normal handler
            if (authHeader != null) {
                // Called once for each request that carries an Authorization header;
                // ConfigureAwait(false) keeps the continuation off the UI context.
                var accessToken = await getToken().ConfigureAwait(false);
                // Add the token to the authorization header
                request.Headers.Authorization = new AuthenticationHeaderValue(authHeader.Scheme, accessToken);
            }

            return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
        }
    }
}
