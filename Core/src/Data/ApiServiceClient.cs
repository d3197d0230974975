using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Core.Models;
using Glad.Api.Models;
using Refit;

namespace Core.Data
{
    /// <summary>
    /// Calls the back end at the config's BaseApiUrl. The access token of a sign-in is kept in the
    /// app's properties, and the handler sends it with the requests that ask for it.
    /// </summary>
    public class ApiServiceClient
    {
        const string AccessTokenKey = "access_token";
        readonly IApiService api;

        public ApiServiceClient()
        {
            var client = new HttpClient(new AuthenticatedHttpClientHandler(() => Task.FromResult(App.Instance.Properties.GetStringOrDefault(AccessTokenKey))))
            {
                BaseAddress = new Uri(App.Instance.Config.BaseApiUrl)
            };
            api = RestService.For<IApiService>(client);
        }

        public async Task<AuthResponse> Authenticate(AuthRequest request)
        {
            var response = await api.Authenticate(request);
            App.Instance.Properties[AccessTokenKey] = response.access_token;
            return response;
        }

        public Task<List<MenuItemModel>> GetMenu()
        {
            return api.GetMenu();
        }

        public Task<ViewDescriptor> GetView(string path, string filterGroupId)
        {
            return api.GetView(path, filterGroupId);
        }

        public Task<ListViewDescriptor> Search(string query)
        {
            return api.Search(query);
        }
    }
}
