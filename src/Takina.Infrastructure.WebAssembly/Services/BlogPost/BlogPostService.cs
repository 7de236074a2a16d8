/*
 * Loads a single blog post by id from static files under blog/posts/{id}/. It returns the HTML
 * body as plain text and maps meta.json into the core meta model. Each call opens its own DI scope
 * to get an HttpClient and disposes the scope when the call ends.
 */
using System.Net.Http.Json;
using Microsoft.Extensions.DependencyInjection;
using Takina.Core.Models.BlogPost;
using Takina.Core.Models.CoverAndThumbnail;
using Takina.Core.Services.BlogPost;
using Takina.Infrastructure.Shared.Dto.PostMeta;
using Takina.Infrastructure.Shared.JsonSerialize;

namespace Takina.Infrastructure.WebAssembly.Services.BlogPost;

internal class BlogPostService : IBlogPostService
{
    /// <summary>
    /// Kept so each request can open a scope and resolve HttpClient there, rather than holding one
    /// client for the service's lifetime.
    /// </summary>
    private readonly IServiceProvider m_ServiceProvider;

    public BlogPostService(IServiceProvider serviceProvider)
    {
        m_ServiceProvider = serviceProvider;
    }

    public async Task<string> GetPostContent(int id)
    {
        // This is a relative path, so it is resolved against the HttpClient's base address.
        var html_file_uri = @$"blog/posts/{id}/index.html";
        using var scope = m_ServiceProvider.CreateScope();
        return await scope.ServiceProvider.GetRequiredService<HttpClient>().GetStringAsync(html_file_uri);
    }

    public async Task<BlogPostMetaModel> GetPostMetaAsync(int id)
    {
        using var scope = m_ServiceProvider.CreateScope();
        var client = scope.ServiceProvider.GetRequiredService<HttpClient>();
        var post_meta_json_uri = $"blog/posts/{id}/meta.json";
        var postMetaDto = await client.GetFromJsonAsync<PostMetaDto>(post_meta_json_uri, options: PostMetaJsonSerializeDefine.SerializerOptions);
        // If a meta file has no cover, Cover falls back to the default model instead of staying
        // null.
        return new BlogPostMetaModel()
        {
            Id = postMetaDto.Id,
            Title = postMetaDto.Title,
            CreateTime = postMetaDto.CreateTime,
            LastModifiedTime = postMetaDto.LastModifiedTime,
            Tags = postMetaDto.Tags,
            Author = postMetaDto.Author,
            Category = postMetaDto.Category,
            Cover = postMetaDto.Cover ?? CoverAndThumbnailModel.GetDefault()
        };
    }
}
