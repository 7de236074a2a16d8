using Takina.Core.Models.BlogPost;

namespace Takina.Core.Services.BlogPost;

public interface IBlogPostService
{
    /// <summary>
    /// The id picks the folder blog/posts/{id}; the post page inserts the result without encoding.
    /// </summary>
    Task<string> GetPostContent(int id);

    Task<BlogPostMetaModel> GetPostMetaAsync(int id);
}
