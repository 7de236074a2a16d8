using Saya.Core.PaginatedList;
using Takina.Core.Models.BlogPost;

namespace Takina.Core.Services.Catalog;

public interface ICatalogService
{
    /// <summary>
    /// One page of the catalogue; pageIndex starts at 1.
    /// </summary>
    Task<PaginatedList<BlogPostInfoModel>> GetPostsAsync(int pageIndex, int pageSize);
}
