using Bunit;
using Saya.Core.PaginatedList;
using Takina.WebPage.Components;
using HomePage = Takina.WebPage.Pages.Index;

namespace Takina.Tests;

public class PostListTests : SiteContext
{
    [Fact]
    public void PageShowsItsPostsAndReloadsWhenThePageChanges()
    {
        // There are 23 posts over four files, the second empty. Ten cards show, so page 2 holds
        // posts 11 to 20.
        Files.AddCatalog(10, 0, 10, 3);

        var page = Render<HomePage>(parameters => parameters.Add(p => p.PageIndex, 2));

        page.WaitForAssertion(() => Assert.Equal(10, page.FindAll(".card").Count));
        // Links are relative and lower-case "post/", unlike the "Post/" used by the archives
        // redirect.
        Assert.Equal(Enumerable.Range(11, 10).Select(id => "post/" + id), page.FindAll("a.card-title").Select(a => a.GetAttribute("href")));
        Assert.Equal("Post 11", page.Find("a.card-title").TextContent);
        Assert.Contains(DateTimeOffset.Parse("2022-03-05T14:07:09+08:00").ToLocalTime().ToString("yyyy-M-d"), page.Find("small").TextContent);
        Assert.Equal("tag11", page.Find(".tag-span").TextContent);
        Assert.Equal("Summary 11", page.Find("p.text-muted").TextContent);
        Assert.Equal("2", page.Find("li.active").TextContent);

        // Changing only the parameter must reload. Page 3 has just posts 21 to 23.
        page.Render(parameters => parameters.Add(p => p.PageIndex, 3));

        page.WaitForAssertion(() => Assert.Equal(new[] { "Post 21", "Post 22", "Post 23" }, page.FindAll("a.card-title").Select(a => a.TextContent)));
    }

    [Fact]
    public void ThumbnailFollowsItsType()
    {
        // Post 1 has a custom thumbnail, post 2 none, post 3 the default.
        Files.AddCatalog(3);

        var page = Render<HomePage>();

        page.WaitForAssertion(() => Assert.Equal(3, page.FindAll(".card").Count));
        var cards = page.FindAll(".card");
        Assert.Equal("/blog/posts/1/t.png", cards[0].QuerySelector("img").GetAttribute("src"));
        Assert.Null(cards[1].QuerySelector("img"));
        // A card without a thumbnail gives its text the full width.
        Assert.NotNull(cards[1].QuerySelector(".col-md-12"));
        Assert.Equal("/img/default-thumbnail.png", cards[2].QuerySelector("img").GetAttribute("src"));
    }

    [Theory]
    [InlineData(1, "系统中没有数据")]
    [InlineData(4, "当前页没有数据")]
    public void EmptyPageSaysWhyAndHasNoPagination(int pageIndex, string message)
    {
        Files.AddCatalog(pageIndex == 1 ? [] : [10, 0, 10, 3]);

        var page = Render<HomePage>(parameters => parameters.Add(p => p.PageIndex, pageIndex));

        page.WaitForAssertion(() => Assert.Contains(message, page.Markup));
        Assert.Empty(page.FindAll(".card, .pagination"));
    }
}

public class GeneralPaginationTests : BunitContext
{
    private IRenderedComponent<GeneralPagination> RenderPage(int pageIndex, int totalPages)
    {
        // With a size of 10, an item count of totalPages × 10 makes TotalPages exactly totalPages.
        // The items stay empty because the pager reads only the paging info.
        var info = new PaginatedList<int>([], totalPages * 10L, pageIndex, 10);
        return Render<GeneralPagination>(parameters => parameters
            .Add(p => p.PaginatedInfo, info)
            .Add(p => p.UrlFormat, "Page/{0}"));
    }

    [Fact]
    public void FirstPageDisablesPreviousAndLinksEveryPage()
    {
        var items = RenderPage(1, 3).FindAll("li");

        // Previous and Next stay links even when disabled; on page 1, Previous points to page 0.
        Assert.Equal(new[] { "Page/0", "Page/1", "Page/2", "Page/3", "Page/2" }, items.Select(li => li.QuerySelector("a").GetAttribute("href")));
        Assert.Contains("disabled", items[0].ClassName);
        Assert.Contains("active", items[1].ClassName);
        Assert.DoesNotContain("disabled", items[^1].ClassName);
    }

    [Theory]
    [InlineData(3, 3, 3, true)]
    [InlineData(8, 12, 12, false)]
    [InlineData(9, 12, 0, false)]
    public void NumberedLinksShowUpToPageEightAndNextStopsAtTheLastPage(int pageIndex, int totalPages, int numberedLinks, bool nextDisabled)
    {
        var items = RenderPage(pageIndex, totalPages).FindAll("li");

        // This counts the numbered links plus Previous and Next.
        Assert.Equal(numberedLinks + 2, items.Count);
        Assert.Equal(nextDisabled, items[^1].ClassList.Contains("disabled"));
        Assert.False(items[0].ClassList.Contains("disabled"));
    }
}
