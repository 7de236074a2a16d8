using Takina.Core.Models.CoverAndThumbnail;

namespace Takina.Core.Models.BlogPost;

/// <summary>
/// A post's meta, shown above its body.
/// </summary>
public class BlogPostMetaModel
{
    public int Id { get; set; }

    public string Title { get; set; }

    public DateTimeOffset CreateTime { get; set; }

    public DateTimeOffset LastModifiedTime { get; set; }

    public string[] Tags { get; set; }

    public string Author { get; set; }

    public string Category { get; set; }

    /// <summary>
    /// The post service fills in the default when meta.json has no cover, so this is never null
    /// there.
    /// </summary>
    public CoverAndThumbnailModel Cover { get; set; }
}
