/*
 * Registers the catalog and blog post services as singletons, so each keeps one instance and its
 * cached data for the whole app, while resolving HttpClient per call.
 */
using System.Net.Http;
using System.Net.Http.Json;
using Microsoft.Extensions.DependencyInjection;
using Takina.Core.Models.BlogPost;
using Takina.Core.Models.CoverAndThumbnail;
using Takina.Core.Services.BlogPost;
using Takina.Core.Services.Catalog;
using Takina.Infrastructure.Shared.Dto.Catalog;
using Takina.Infrastructure.Shared.Dto.PostMeta;
using Takina.Infrastructure.Shared.JsonSerialize;
using Takina.Infrastructure.WebAssembly.Services.Catalog;
using Takina.Infrastructure.WebAssembly.Services.BlogPost;

namespace Takina.Infrastructure.WebAssembly;

public static class InfrastructureWebAssemblyModule
{
    public static void ConfigureServices(in IServiceCollection services)
    {
        // The singleton lifetime is what lets CatalogService keep its downloaded catalog across
        // calls.
        services.AddSingleton<ICatalogService, CatalogService>();
        services.AddSingleton<IBlogPostService, BlogPostService>();
    }
}
