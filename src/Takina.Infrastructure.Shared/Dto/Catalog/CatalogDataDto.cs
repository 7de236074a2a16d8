namespace Takina.Infrastructure.Shared.Dto.Catalog;

/// <summary>
/// blog/catalog/catalog_data.json: the count of all posts and the numbered catalogue files in order.
/// </summary>
public class CatalogDataDto
{
    public long ItemCount { get; set; }

    public CatalogDataItemDto[] Items { get; set; }
}
