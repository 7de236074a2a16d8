/*
 * Shows one page of blog post summaries as cards, followed by a pagination bar. On initialization
 * it fetches the page named by PageIndex from the catalog service. Later parameter updates refetch
 * only when the index differs from the loaded list's. Rendering picks the first matching state:
 * loading, failed (null list), empty page, empty catalog, or the cards plus GeneralPagination. Two
 * helpers stamp the scoped-CSS attribute on each element they write.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using Saya.Core.PaginatedList;
using Takina.Core.Extensions;
using Takina.Core.Models.BlogPost;
using Takina.Core.Services.App;
using Takina.Core.Services.Catalog;
using Takina.Core.Models.CoverAndThumbnail;

namespace Takina.WebPage.Components
{
    public class PostList : ComponentBase
    {
        #region private field
        /// <summary>
        /// Added as a valueless attribute to every element this component writes, so its isolated
        /// stylesheet selectors match; it must equal the attribute written inline in the literal
        /// markup strings below.
        /// </summary>
        private const string CssScope = "b-rphpc9kcaj";

        /// <summary>
        /// 组件初始化标记
        /// </summary>
        private bool m_ComponentInitialized;
        /// <summary>
        /// True while a fetch is awaited; BuildRenderTree then shows the loading card instead of
        /// any list content.
        /// </summary>
        private bool m_IsLoading;
        /// <summary>
        /// Null before the first load or when the service returned null; BuildRenderTree renders
        /// that as the failure card.
        /// </summary>
        private PaginatedList<BlogPostInfoModel> m_BlogPostList;


        #endregion

        #region Parameter
        [Parameter]
        public int PageIndex { set; get; }

        [Parameter]
        public string PaginationUrlFormat { get; set; }

        #endregion
        #region DI
        [Inject]
        public ICatalogService CatalogService { get; set; }

        [Inject]
        public IAppService AppService { get; set; }

        [Inject]
        public ILogger<PostList> Logger { get; set; }

        #endregion

        #region LifeCycle
        /// <summary>
        /// The flag is set before the fetch, and Blazor calls OnParametersSetAsync right after this
        /// method finishes; with the list already loaded for PageIndex, that call finds matching
        /// indexes and does not fetch again.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            m_ComponentInitialized = true;
            await RefreshPostListByPage(this.PageIndex);
            Console.WriteLine("走到了这里");
        }

        protected override async Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();
            if (m_ComponentInitialized)
            {
                // Reloads when the requested page differs from the loaded one, or when the last
                // load failed and left the list null.
                if (m_BlogPostList?.PageIndex != PageIndex)
                {
                    Console.WriteLine("尝试刷新列表页:" + PageIndex);
                    await RefreshPostListByPage(PageIndex);
                }
            }
        }
        #endregion

        #region Render
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Checked first so the previous page's list, which stays in the field until the new
            // fetch returns, is not shown during a reload.
            if (m_IsLoading)
            {
                builder.AddMarkupContent(0, "<div class=\"card\" b-rphpc9kcaj><div class=\"card-body\" b-rphpc9kcaj>\r\n            加载中\r\n        </div></div>");
                return;
            }

            if (m_BlogPostList == null)
            {
                builder.AddMarkupContent(55, "<div class=\"card\" b-rphpc9kcaj><div class=\"card-body\" b-rphpc9kcaj>\r\n                加载失败\r\n            </div></div>");
                return;
            }

            // An empty page while ItemCount is positive renders the "no data on this page"
            // message; a zero ItemCount renders "no data in the system".
            if (m_BlogPostList.Count < 1)
            {
                if (m_BlogPostList.ItemCount > 0)
                {
                    builder.AddMarkupContent(1, "<div class b-rphpc9kcaj>\r\n                    当前页没有数据\r\n                </div>");
                }
                else
                {
                    builder.AddMarkupContent(2, "<div class b-rphpc9kcaj>\r\n                    系统中没有数据\r\n                </div>");
                }
                return;
            }

            foreach (BlogPostInfoModel post in m_BlogPostList)
            {
                BuildPostCard(builder, post);
            }

            // The list itself is passed as the paging state, and PaginationUrlFormat becomes the
            // link pattern, so it needs a {0} placeholder for the page number.
            builder.OpenComponent<GeneralPagination>(52);
            builder.AddAttribute(53, "PaginatedInfo", m_BlogPostList);
            builder.AddAttribute(54, "UrlFormat", PaginationUrlFormat);
            builder.CloseComponent();
        }

        /// <summary>
        /// Sequence numbers are fixed per source position so Blazor can diff cards. Element helpers
        /// use three slots and image helpers four, e.g. the card div takes 3 to 5 and the row 6 to
        /// 8. Tag spans reuse 43 to 46 on every loop pass.
        /// </summary>
        private void BuildPostCard(RenderTreeBuilder builder, BlogPostInfoModel post)
        {
            // Any thumbnail type other than None adds an image column and narrows the text column
            // from 12 to 8 grid units.
            bool hasThumbnail = post.Thumbnail.Type != CoverAndThumbnailType.None;

            OpenScopedElement(builder, 3, "div", "card mb-3");
            OpenScopedElement(builder, 6, "div", "row g-0");

            if (hasThumbnail)
            {
                OpenScopedElement(builder, 9, "div", "col-md-4 d-flex justify-content-md-between justify-content-center");
                // Custom thumbnails load from the post's own folder; every other non-None type
                // falls back to the application's default thumbnail.
                if (post.Thumbnail.Type == CoverAndThumbnailType.Custom)
                {
                    AddScopedImage(builder, 12, GetThumbnailImageUrl(post), "img-fluid rounded d-block post-thumbnail");
                }
                else
                {
                    AddScopedImage(builder, 16, AppService.GetDefaultThumbnailUrl(), "img-fluid rounded d-block post-thumbnail");
                }
                builder.CloseElement();
            }

            OpenScopedElement(builder, 20, "div", hasThumbnail ? "col-md-8" : "col-md-12");
            OpenScopedElement(builder, 23, "div", "card-body");

            builder.OpenElement(26, "a");
            builder.AddAttribute(27, "class", "card-title btn fs-5 fw-bold p-0");
            // A relative link, so it resolves against the page's base URI; Id 42 gives post/42.
            builder.AddAttribute(28, "href", "post/" + post.Id.ToString());
            builder.AddAttribute(29, CssScope);
            builder.AddContent(30, post.Title);
            builder.CloseElement();

            OpenScopedElement(builder, 32, "small", "d-block text-muted");
            builder.AddMarkupContent(35, "<i class=\"bi bi-calendar3\" b-rphpc9kcaj></i>\r\n                                    ");
            // Converted to local time and printed without leading zeros on month or day.
            builder.AddContent(36, post.CreateTime.ToLocalTime().ToString("yyyy-M-d"));
            builder.CloseElement();

            builder.AddMarkupContent(38, "<small class=\"d-block text-muted\" b-rphpc9kcaj><i class=\"bi bi-person\" b-rphpc9kcaj></i>\r\n                                    soldalor\r\n                                </small>");

            // A null or empty tag array omits the whole tag paragraph, icon included.
            if (post.Tags != null && post.Tags.Length != 0)
            {
                OpenScopedElement(builder, 39, "p", "mb-1");
                builder.AddMarkupContent(42, "<i class=\"bi bi-tags\" b-rphpc9kcaj></i>");
                foreach (string tag in post.Tags)
                {
                    OpenScopedElement(builder, 43, "span", "border rounded-3 px-2 tag-span me-1");
                    builder.AddContent(46, tag);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            if (!string.IsNullOrEmpty(post.Summary))
            {
                builder.OpenElement(47, "p");
                builder.AddAttribute(48, "class", "text-muted mt-1 mb-1");
                builder.AddAttribute(49, "style", "font-size:.9rem;");
                builder.AddAttribute(50, CssScope);
                builder.AddContent(51, post.Summary);
                builder.CloseElement();
            }

            builder.CloseElement(); // card-body
            builder.CloseElement(); // column
            builder.CloseElement(); // row
            builder.CloseElement(); // card
        }

        /// <summary>
        /// Opens but does not close the element; each call needs a matching builder.CloseElement
        /// later, as the trailing closes in BuildPostCard show.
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

        #region private method
        /// <summary>
        /// The loading flag brackets the await, so any render during the fetch shows the loading
        /// card; every request asks for 10 posts per page.
        /// </summary>
        private async Task RefreshPostListByPage(int pageIndex)
        {
            m_IsLoading = true;
            m_BlogPostList = await CatalogService.GetPostsAsync(pageIndex, pageSize: 10);
            m_IsLoading = false;
        }
        #endregion

        #region static func
        private static string GetThumbnailImageUrl(BlogPostInfoModel post)
        {
            // Example: post Id 42 with ImageUrl "t.png" yields "/blog/posts/42/t.png".
            return $"/blog/posts/{post.Id}/{post.Thumbnail.ImageUrl}";
        }
        #endregion
    }
}
