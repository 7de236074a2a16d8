/*
 * Shows a single blog post: title, author, dates, optional cover and server-provided HTML body,
 * plus the browser title. Each parameter set clears the state, then fetches the content and the
 * metadata from the blog post service. BuildRenderTree draws whichever parts arrived and treats a
 * null field as absent. After every render the page asks Prism to highlight code in the injected
 * HTML, and helpers add the scoped-CSS attribute to each element they open.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using Takina.Core.Extensions;
using Takina.Core.Services.App;
using Takina.Core.Services.BlogPost;
using Takina.Core.Models.BlogPost;
using Takina.Core.Models.CoverAndThumbnail;
using Takina.WebPage.Components;

namespace Takina.WebPage.Pages.Post
{
    [Route("/Post/{Id:int}")]

    public class Index: ComponentBase
    {
        #region private field
        /// <summary>
        /// Must match the attribute written inline in the literal markup strings below.
        /// </summary>
        private const string CssScope = "b-k8nry1m3ny";

        private bool m_IsLoading;
        private string m_ContentHtml;
        private BlogPostMetaModel m_Meta;
        #endregion

        #region Parameter
        [Parameter]
        public int Id { get; set; }

        #endregion

        #region DI
        [Inject]
        public IBlogPostService BlogPostService { set; get; }

        [Inject]
        public IJSRuntime JsRuntime { set; get; }

        [Inject]
        public IConfiguration Configuration { set; get; }

        [Inject]
        public IAppService AppService { get; set; }
        #endregion


        #region LifeCycle

        /// <summary>
        /// Runs whenever parameters are set, as the router reuses this page from one post to the
        /// next. A 404 from either call is swallowed and leaves the field null, so the page renders
        /// without that part instead of failing; any other HTTP error is rethrown.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();
            Console.WriteLine("啊啊啊");
            m_IsLoading = true;
            // Cleared before fetching so a failed load for a new Id cannot show the previous
            // post's fields.
            m_ContentHtml = null;
            m_Meta = null;
            try
            {
                // Content is fetched first, so a 404 here skips the metadata request; m_Meta then
                // stays null and the title, cover and meta section are omitted.
                m_ContentHtml = await BlogPostService.GetPostContent(this.Id);
                m_Meta = await BlogPostService.GetPostMetaAsync(this.Id);
            }
            catch (HttpRequestException ex)
            {
                if (ex.StatusCode != HttpStatusCode.NotFound)
                {
                    throw;
                }
            }

            m_IsLoading = false;
        }

        /// <summary>
        /// Runs after every render rather than only the first, so HTML injected for a new Id gets
        /// highlighted too; it also runs after the loading render.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            await RefreshPrismAsync();
        }
        #endregion

        #region Render
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            // The title fragment calls GetPageTitle on each render, so the title changes once
            // m_Meta has loaded.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, GetPageTitle())));
            builder.CloseComponent();

            if (m_IsLoading)
            {
                builder.AddMarkupContent(3, "<div class=\"card\" b-k8nry1m3ny><div class=\"card-body\" b-k8nry1m3ny>\r\n            加载中（Todo:加载中界面优化）\r\n        </div></div>");
                return;
            }

            OpenScopedElement(builder, 4, "div", "container");
            OpenScopedElement(builder, 7, "div", "row mt-5 mb-4");
            OpenScopedElement(builder, 10, "div", "col-md-9");
            OpenScopedElement(builder, 13, "div", "card mb-3 post-card shadow");

            // A null m_Meta skips the cover entirely; otherwise Default uses the app-wide cover
            // and any other non-None type uses the post's own file.
            if (m_Meta != null && m_Meta.Cover.Type != CoverAndThumbnailType.None)
            {
                OpenScopedElement(builder, 16, "div", "cover-div");
                if (m_Meta.Cover.Type == CoverAndThumbnailType.Default)
                {
                    AddScopedImage(builder, 19, AppService.GetDefaultCoverUrl(), "img-fluid cover-img");
                }
                else
                {
                    AddScopedImage(builder, 23, GetCoverImageUrl(m_Meta), "img-fluid cover-img");
                }
                builder.CloseElement();
            }

            OpenScopedElement(builder, 27, "div", "card-body");
            OpenScopedElement(builder, 30, "div", "mb-4");
            // The mb-4 wrapper is written even without metadata, so the spacing above the content
            // stays the same.
            if (m_Meta != null)
            {
                BuildMetaSection(builder);
            }
            builder.CloseElement();

            if (m_ContentHtml != null)
            {
                OpenScopedElement(builder, 57, "div", "post-content");
                // MarkupString inserts the HTML without encoding, so tags in the post body render
                // as elements rather than text.
                builder.AddContent(60, new MarkupString(m_ContentHtml));
                builder.CloseElement();
            }

            builder.CloseElement(); // card-body
            builder.CloseElement(); // card
            builder.CloseElement(); // col-md-9

            builder.AddMarkupContent(62, "<div class=\"col-md-3\" b-k8nry1m3ny><div class=\"card\" b-k8nry1m3ny><div class=\"card-body\" b-k8nry1m3ny>\r\n                        todo\r\n                    </div></div></div>");
            builder.CloseElement(); // row

            builder.OpenComponent<FooterComponent>(64);
            builder.CloseComponent();
            builder.CloseElement(); // container
        }

        /// <summary>
        /// Uses sequences 33 to 56, which fall between the wrapper's 30 to 32 and the content's 57,
        /// so every source position in BuildRenderTree keeps a distinct sequence.
        /// </summary>
        private void BuildMetaSection(RenderTreeBuilder builder)
        {
            // Converted once so the hover title and the visible text show the same local time.
            DateTimeOffset createTime = m_Meta.CreateTime.ToLocalTime();

            OpenScopedElement(builder, 33, "h1", "post-title");
            builder.AddContent(36, m_Meta.Title);
            builder.CloseElement();

            OpenScopedElement(builder, 37, "p", "text-center text-muted mb-1");
            if (!string.IsNullOrEmpty(m_Meta.Author))
            {
                OpenScopedElement(builder, 40, "div", "d-inline me-3");
                builder.AddMarkupContent(43, "<img class=\"author-head-img\" src=\"/img/head.jpg\" b-k8nry1m3ny>\r\n                                            ");
                builder.AddContent(44, m_Meta.Author);
                builder.CloseElement();
            }

            builder.OpenElement(45, "small");
            builder.AddAttribute(46, "class");
            // The hover text and the visible text differ only by the two spaces in the visible
            // one; minutes and seconds have no leading zero, e.g. 09:5:3.
            builder.AddAttribute(47, "title", createTime.ToString("yyyy-M-d HH:m:s"));
            builder.AddAttribute(48, CssScope);
            builder.AddMarkupContent(49, "<i class=\"bi bi-calculator-fill\" b-k8nry1m3ny></i>\r\n                                        ");
            builder.AddContent(50, createTime.ToString("yyyy-M-d  HH:m:s"));
            builder.CloseElement();
            builder.CloseElement();

            // DateTimeOffset compares instants, so differing offsets don't matter; an equal or
            // earlier edit time hides the last-edited line.
            if (m_Meta.LastModifiedTime > m_Meta.CreateTime)
            {
                builder.OpenElement(51, "p");
                builder.AddAttribute(52, "class", "text-muted text-center");
                builder.AddAttribute(53, "style", "font-size:.8rem;");
                builder.AddAttribute(54, CssScope);
                builder.AddMarkupContent(55, "\r\n                                        最后编辑于\r\n                                        ");
                builder.AddContent(56, m_Meta.LastModifiedTime.ToLocalTime().ToString("yyyy-M-d HH:m:s"));
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Leaves the element open; the caller must close it.
        /// </summary>
        private static void OpenScopedElement(RenderTreeBuilder builder, int sequence, string elementName, string cssClass)
        {
            builder.OpenElement(sequence, elementName);
            builder.AddAttribute(sequence + 1, "class", cssClass);
            builder.AddAttribute(sequence + 2, CssScope);
        }

        private static void AddScopedImage(RenderTreeBuilder builder, int sequence, string src, string cssClass)
        {
            builder.OpenElement(sequence, "img");
            builder.AddAttribute(sequence + 1, "src", src);
            builder.AddAttribute(sequence + 2, "class", cssClass);
            builder.AddAttribute(sequence + 3, CssScope);
            builder.CloseElement();
        }
        #endregion

        #region Private method
        /// <summary>
        /// Calls the global Prism.highlightAll function through JS interop, so Prism must be loaded
        /// on the host page or the call throws.
        /// </summary>
        private async ValueTask RefreshPrismAsync()
        {
            await JsRuntime.InvokeVoidAsync("Prism.highlightAll");
        }
        #endregion

        #region Func
        private string GetCoverImageUrl(BlogPostMetaModel meta)
        {
            // Example: meta Id 42 and ImageUrl "c.jpg" give "/blog/posts/42/c.jpg", the same path
            // layout PostList uses for thumbnails.
            return $"/blog/posts/{meta.Id}/{meta.Cover.ImageUrl}";
        }

        private string GetPageTitle()
        {
            // Without metadata, such as while loading or after a 404, the tab shows only the
            // configured browser title; otherwise it shows "post title - browser title".
            return m_Meta == null
                ? Configuration.GetBrowserTitle()
                : m_Meta.Title + " - " + Configuration.GetBrowserTitle();
        }

        #endregion
    }
}
