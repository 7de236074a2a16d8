using Takina.Core.Models.CoverAndThumbnail;

namespace Takina.Infrastructure.Shared.Dto.Catalog;

/// <summary>
/// One post in a numbered catalogue file.
/// </summary>
public class CatalogItemDto
{
    public int Id { get; set; }

    public string Title { get; set; }

    public string Summary { get; set; }

    /// <summary>
    /// System.Text.Json parses this, so the file needs ISO 8601 text.
    /// </summary>
    public DateTimeOffset CreateTime { get; set; }

    public DateTimeOffset LastModifiedTime { get; set; }

    public string[] Tags { get; set; }

    public string Category { get; set; }

    public string Author { get; set; }

    /// <summary>
    /// May be absent from the file; the catalogue service then uses the default thumbnail.
    /// </summary>
    public CoverAndThumbnailModel Thumbnail { get; set; }
}
