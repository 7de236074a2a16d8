using Microsoft.Extensions.DependencyInjection;
using Takina.Core.Models.CoverAndThumbnail;
using Takina.Core.Services.BlogPost;
using Takina.Core.Services.Catalog;

namespace Takina.Tests;

public class CatalogServiceTests
{
    private readonly SiteFiles m_Files = new();
    private readonly ICatalogService m_Service;

    public CatalogServiceTests()
    {
        // 23 posts: 1-10 in file 1, none in file 2, 11-20 in file 3, 21-23 in file 4.
        m_Files.AddCatalog(10, 0, 10, 3);
        var services = new ServiceCollection();
        m_Files.AddTo(services);
        m_Service = services.BuildServiceProvider().GetRequiredService<ICatalogService>();
    }

    [Fact]
    public async Task PageInsideOneFileReadsOnlyThatFile()
    {
        var page = await m_Service.GetPostsAsync(pageIndex: 1, pageSize: 10);

        Assert.Equal(Enumerable.Range(1, 10), page.Select(x => x.Id));
        Assert.Equal((23L, 3, 1), (page.ItemCount, page.TotalPages, page.PageIndex));
        // The index file is always read first; page 1 needs only the first catalogue file.
        Assert.Equal(new[] { "blog/catalog/catalog_data.json", "blog/catalog/catalog_1.json" }, m_Files.Requested);
        Assert.Equal((CoverAndThumbnailType.Custom, "t.png"), (page[0].Thumbnail.Type, page[0].Thumbnail.ImageUrl));
        Assert.Equal(CoverAndThumbnailType.None, page[1].Thumbnail.Type);
        Assert.Equal(CoverAndThumbnailType.Default, page[2].Thumbnail.Type);
        Assert.Equal(("Post 3", "Summary 3", "tag3"), (page[2].Title, page[2].Summary, Assert.Single(page[2].Tags)));
        // The offset is kept as written, not converted to local time.
        Assert.Equal(new DateTimeOffset(2022, 3, 5, 14, 7, 9, TimeSpan.FromHours(8)), page[2].CreateTime);
    }

    [Fact]
    public async Task PageAcrossFilesSkipsTheEmptyFileAndKeepsCatalogueOrder()
    {
        // Skipping 8 posts leaves 9 and 10 in file 1. File 2 is empty, and 11 and 12 come from
        // file 3.
        var page = await m_Service.GetPostsAsync(pageIndex: 3, pageSize: 4);

        Assert.Equal(new[] { 9, 10, 11, 12 }, page.Select(x => x.Id));
        Assert.DoesNotContain("blog/catalog/catalog_2.json", m_Files.Requested);
        Assert.DoesNotContain("blog/catalog/catalog_4.json", m_Files.Requested);
    }

    [Fact]
    public async Task FilesBeforeThePageAreCountedButNotRead()
    {
        // The 20 skipped posts are counted from the index counts of files 1 to 3, so only file 4
        // is fetched.
        var page = await m_Service.GetPostsAsync(pageIndex: 3, pageSize: 10);

        Assert.Equal(new[] { 21, 22, 23 }, page.Select(x => x.Id));
        Assert.Equal(new[] { "blog/catalog/catalog_data.json", "blog/catalog/catalog_4.json" }, m_Files.Requested);
    }

    [Fact]
    public async Task PagePastTheEndIsEmptyAndStillCountsAllPosts()
    {
        // Asking past the end gives no items but keeps the requested index 4. TotalPages is
        // ceil(23 / 10) = 3.
        var page = await m_Service.GetPostsAsync(pageIndex: 4, pageSize: 10);

        Assert.Empty(page);
        Assert.Equal((23L, 3, 4), (page.ItemCount, page.TotalPages, page.PageIndex));
    }
}

public class BlogPostServiceTests
{
    private readonly SiteFiles m_Files = new();
    private readonly IBlogPostService m_Service;

    public BlogPostServiceTests()
    {
        var services = new ServiceCollection();
        m_Files.AddTo(services);
        m_Service = services.BuildServiceProvider().GetRequiredService<IBlogPostService>();
    }

    [Fact]
    public async Task MetaIsMappedFieldByFieldAndBodyReturnedAsWritten()
    {
        m_Files.Files["blog/posts/7/index.html"] = "<p>Hello <b>world</b></p>";
        m_Files.Files["blog/posts/7/meta.json"] = "{\"id\":7,\"title\":\"Seven\",\"createTime\":\"2022-03-05T14:07:09+08:00\","
            + "\"lastModifiedTime\":\"2022-04-01T08:00:00+08:00\",\"tags\":[\"a\",\"b\"],\"author\":\"Someone\","
            + "\"category\":\"Notes\",\"cover\":{\"type\":\"Custom\",\"imageUrl\":\"c.png\"}}";

        var meta = await m_Service.GetPostMetaAsync(7);

        // The body is returned as written, with no parsing or cleaning.
        Assert.Equal("<p>Hello <b>world</b></p>", await m_Service.GetPostContent(7));
        Assert.Equal((7, "Seven", "Someone", "Notes"), (meta.Id, meta.Title, meta.Author, meta.Category));
        Assert.Equal(new[] { "a", "b" }, meta.Tags);
        Assert.Equal(new DateTimeOffset(2022, 3, 5, 14, 7, 9, TimeSpan.FromHours(8)), meta.CreateTime);
        Assert.Equal(new DateTimeOffset(2022, 4, 1, 8, 0, 0, TimeSpan.FromHours(8)), meta.LastModifiedTime);
        Assert.Equal((CoverAndThumbnailType.Custom, "c.png"), (meta.Cover.Type, meta.Cover.ImageUrl));
    }

    [Fact]
    public async Task MetaWithoutCoverGetsTheDefaultCover()
    {
        // Without a cover field the meta falls back to Default, as catalogue entries do without a
        // thumbnail.
        m_Files.Files["blog/posts/8/meta.json"] = "{\"id\":8,\"title\":\"Eight\"}";

        var meta = await m_Service.GetPostMetaAsync(8);

        Assert.Equal(CoverAndThumbnailType.Default, meta.Cover.Type);
    }
}
