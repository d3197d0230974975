using System.Collections.Generic;
using System.Threading.Tasks;
using Core.Models;
using Glad.Api.Models;
using Refit;

namespace Core.Data
{
    /// <summary>
    /// The back end's REST API. "Authorization: Bearer" asks AuthenticatedHttpClientHandler to put the token in.
    /// </summary>
    public interface IApiService
    {
        [Post("/token")]
        Task<AuthResponse> Authenticate([Body(BodySerializationMethod.UrlEncoded)] AuthRequest request);

        [Get("/menu")]
        [Headers("Authorization: Bearer")]
        Task<List<MenuItemModel>> GetMenu();

        [Get("/views/{path}")]
        [Headers("Authorization: Bearer")]
        Task<ViewDescriptor> GetView(string path, [AliasAs("filter")] string filterGroupId);

        [Get("/search")]
        [Headers("Authorization: Bearer")]
        Task<ListViewDescriptor> Search(string query);
    }
}
