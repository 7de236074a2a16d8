/*
 * Serves paged post summaries from a catalog split across static JSON chunks. catalog_data.json
 * lists each chunk's index, its post count and the overall total. GetPostsAsync walks those
 * counts, downloads only the chunks that overlap the requested page, and maps the chosen entries.
 * The index file and every fetched chunk are cached in fields and reused on later calls.
 */
using System.Net.Http.Json;
using Microsoft.Extensions.DependencyInjection;
using Saya.Core.PaginatedList;
using Takina.Core.Models.BlogPost;
using Takina.Core.Models.CoverAndThumbnail;
using Takina.Core.Services.Catalog;
using Takina.Infrastructure.Shared.Dto.Catalog;
using Takina.Infrastructure.Shared.JsonSerialize;

namespace Takina.Infrastructure.WebAssembly.Services.Catalog;

internal class CatalogService : ICatalogService
{
    private const string s_CatalogDataJsonFileUri = "blog/catalog/catalog_data.json";
    
    private readonly IServiceProvider m_ServiceProvider;
    private CatalogDataDto? m_CatalogData;
    /// <summary>
    /// Chunk arrays keyed by catalog index; once an entry is added it is never fetched again.
    /// </summary>
    private readonly Dictionary<int, CatalogItemDto[]> m_LoadedCatalogItem = new();

    public CatalogService(IServiceProvider serviceProvider)
    {
        m_ServiceProvider = serviceProvider;
    }

    public async Task<PaginatedList<BlogPostInfoModel>> GetPostsAsync(int index = 1, int size = 10)
    {
        // The page number is 1-based and the range is inclusive and zero-based over all posts, so
        // index 2 with size 10 gives positions 10 to 19.
        var start_index = (index - 1) * size;
        var end_index = start_index + size - 1;
        List<CatalogItemDto> result_items = new List<CatalogItemDto>();
        var catalog_data = await GetCatalogDataAsync();

        // Global position of the last post in chunks already passed; -1 means none yet.
        var total_index = -1;
        foreach (var item in catalog_data.Items)
        {
            // Chunks with a count below 1 are skipped and add nothing to the positions.
            if (item.Count >= 1)
            {
                var item_start_index = total_index + 1;
                var item_end_index = total_index + item.Count;
                // Chunks are walked in order, so once one starts after the page, no later chunk
                // can overlap it.
                if (item_start_index > end_index)
                {
                    break;
                }
                if (item_end_index < start_index)
                {
                    total_index += item.Count;
                }
                else
                {
                    var catalog_item = await GetCatalogItemsByIndexAsync(item.Index);
                    for (int i = item_start_index; i <= item_end_index; ++i)
                    {
                        if (i >= start_index && i <= end_index)
                        {
                            // Converts a global position to an array index: with counts 8, 8, 8
                            // and page 10 to 19, the second chunk has total_index 7, so positions
                            // 10 to 15 read elements 2 to 7.
                            result_items.Add(catalog_item[i - total_index - 1]);
                        }
                    }
                    total_index += item.Count;
                }
            }
        }

        // The total passed on is the index file's ItemCount, not a sum of the chunk counts.
        return new PaginatedList<BlogPostInfoModel>(result_items.Select(x =>
        {
            return new BlogPostInfoModel
            {
                Id = x.Id,
                Title = x.Title,
                Summary = x.Summary,
                CreateTime = x.CreateTime,
                LastModifiedTime = x.LastModifiedTime,
                Tags = x.Tags,
                Category = x.Category,
                Author = x.Author,
                Thumbnail = x.Thumbnail ?? CoverAndThumbnailModel.GetDefault()
            };
        }).ToList(), catalog_data.ItemCount, index, size);
    }

    private async Task<CatalogDataDto> GetCatalogDataAsync()
    {
        if (m_CatalogData == null)
        {
            using var scope = m_ServiceProvider.CreateScope();
            var client = scope.ServiceProvider.GetRequiredService<HttpClient>();
            m_CatalogData = await client.GetFromJsonAsync<CatalogDataDto>(s_CatalogDataJsonFileUri);
        }
        
        return m_CatalogData;
    }

    private async Task<CatalogItemDto[]> GetCatalogItemsByIndexAsync(int catalog_index)
    {
        if (!m_LoadedCatalogItem.ContainsKey(catalog_index))
        {
            using var scope = m_ServiceProvider.CreateScope();
            var client = scope.ServiceProvider.GetRequiredService<HttpClient>();
            var file_uri = $"blog/catalog/catalog_{catalog_index}.json";
            m_LoadedCatalogItem[catalog_index] = await client.GetFromJsonAsync<CatalogItemDto[]>(file_uri, CatalogJsonSerializeDefine.SerializerOptions);
        }
        
        return m_LoadedCatalogItem[catalog_index];
    }
}
