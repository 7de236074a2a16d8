namespace Takina.Infrastructure.Shared.Dto.Catalog;

/// <summary>
/// One numbered file, blog/catalog/catalog_{Index}.json, holding Count posts.
/// </summary>
public class CatalogDataItemDto
{
    public int Index { get; set; }

    public int Count { get; set; }
}
