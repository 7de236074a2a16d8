using System.Net;
using Bunit;
using Bunit.TestDoubles;
using Microsoft.Extensions.DependencyInjection;
using Index = Takina.WebPage.Pages.Post.Index;
using ArchivesIndex = Takina.WebPage.Pages.Archives.Index;

namespace Takina.Tests;

public class PostPageTests : SiteContext
{
    /// <summary>
    /// This is stored with a +08:00 offset, but the page shows it in the machine's local zone.
    /// </summary>
    private const string Created = "2022-03-05T14:07:09+08:00";

    private void AddPost(string lastModified, string cover)
    {
        Files.Files["blog/posts/7/index.html"] = "<p>Hello <b>world</b></p><pre><code class=\"language-js\">let a = 1;</code></pre>";
        Files.Files["blog/posts/7/meta.json"] = $"{{\"id\":7,\"title\":\"Seven\",\"createTime\":\"{Created}\","
            + $"\"lastModifiedTime\":\"{lastModified}\",\"author\":\"Someone\",\"cover\":{cover}}}";
    }

    /// <summary>
    /// Builds the expected text the way the page does, from local time, so the tests pass in any
    /// time zone.
    /// </summary>
    private static string Local(string time, string format)
    {
        return DateTimeOffset.Parse(time).ToLocalTime().ToString(format);
    }

    [Fact]
    public void PostShowsTitleMetaBodyAndIsHighlighted()
    {
        AddPost("2022-04-01T08:00:00+08:00", "{\"type\":\"None\"}");

        var page = Render<Index>(parameters => parameters.Add(p => p.Id, 7));

        page.WaitForAssertion(() => Assert.Equal("Seven", page.Find("h1.post-title").TextContent));
        Assert.Equal("Seven - Blog", Head.Find("title").TextContent);
        Assert.Contains("Someone", page.Find("div.d-inline").TextContent);
        // The created line is expected with two spaces between date and time, while the edited
        // line below has one.
        Assert.Contains(Local(Created, "yyyy-M-d  HH:m:s"), page.Find("small").TextContent);
        Assert.Contains(Local("2022-04-01T08:00:00+08:00", "yyyy-M-d HH:m:s"), page.Find("p.text-center:not(.mb-1)").TextContent);
        page.Find(".post-content").Children[0].MarkupMatches("<p>Hello <b>world</b></p>");
        JSInterop.VerifyInvoke("Prism.highlightAll");
    }

    [Theory]
    [InlineData("{\"type\":\"None\"}", null)]
    [InlineData("{\"type\":\"Default\"}", "/img/default-cover.png")]
    [InlineData("{\"type\":\"Custom\",\"imageUrl\":\"c.png\"}", "/blog/posts/7/c.png")]
    public void CoverFollowsItsTypeAndAnUneditedPostHasNoEditLine(string cover, string expectedSrc)
    {
        // A last-modified time equal to the created time counts as unedited, so the edited line
        // must be absent.
        AddPost(Created, cover);

        var page = Render<Index>(parameters => parameters.Add(p => p.Id, 7));

        page.WaitForAssertion(() => page.Find("h1.post-title"));
        Assert.Equal(expectedSrc, page.FindAll("img.cover-img").SingleOrDefault()?.GetAttribute("src"));
        Assert.Empty(page.FindAll("p.text-center:not(.mb-1)"));
    }

    [Fact]
    public void MissingPostLeavesThePageWithoutIt()
    {
        var page = Render<Index>(parameters => parameters.Add(p => p.Id, 8));

        // Waits for the card so loading has ended first; otherwise the empty checks could pass
        // before the missing post was even asked for.
        page.WaitForAssertion(() => page.Find(".post-card"));
        Assert.Empty(page.FindAll("h1, .post-content"));
        Assert.Equal("Blog", Head.Find("title").TextContent);
    }

    [Fact]
    public void MovingToAnotherPostLeavesNothingOfThePreviousOne()
    {
        AddPost(Created, "{\"type\":\"None\"}");
        var page = Render<Index>(parameters => parameters.Add(p => p.Id, 7));
        page.WaitForAssertion(() => page.Find("h1.post-title"));

        // Switching to a missing id must clear the previous post's title, body and browser title.
        page.Render(parameters => parameters.Add(p => p.Id, 8));

        page.WaitForAssertion(() => page.Find(".post-card"));
        Assert.Empty(page.FindAll("h1, .post-content"));
        Assert.Equal("Blog", Head.Find("title").TextContent);
    }

    [Fact]
    public void OtherHttpErrorIsRethrown()
    {
        // Only not-found is treated as a missing post; any other status makes rendering throw.
        Files.MissingStatus = HttpStatusCode.InternalServerError;

        var error = Assert.ThrowsAny<HttpRequestException>(() => Render<Index>(parameters => parameters.Add(p => p.Id, 8)));
        Assert.Equal(HttpStatusCode.InternalServerError, error.StatusCode);
    }
}

public class ArchivesPageTests : SiteContext
{
    [Fact]
    public void OldAddressReloadsThePostInPlaceOfItself()
    {
        var page = Render<ArchivesIndex>(parameters => parameters.Add(p => p.Id, 7));

        // The old address is replaced in history and force-loaded, so Back does not return to it.
        var navigation = Services.GetRequiredService<BunitNavigationManager>().History.Single();
        Assert.Equal("Post/7", navigation.Uri);
        Assert.True(navigation.Options.ForceLoad);
        Assert.True(navigation.Options.ReplaceHistoryEntry);
        Assert.Contains("http://localhost/Post/7", page.Markup);
    }
}
