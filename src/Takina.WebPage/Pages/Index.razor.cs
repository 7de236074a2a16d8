using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Takina.WebPage.Components;

namespace Takina.WebPage.Pages
{
    /// <summary>
    /// Home page: one page of the post list; the address without a page number shows page 1.
    /// </summary>
    [Route("/")]
    [Route("/Page/{PageIndex:int}")]

    public class Index : ComponentBase
    {
        #region Parameter
        [Parameter]
        public int PageIndex { get; set; }
        #endregion

        #region Render
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container pt-4");

            builder.OpenComponent<PostList>(2);
            builder.AddAttribute(3, "PageIndex", PageIndex < 1 ? 1 : PageIndex);
            builder.AddAttribute(4, "PaginationUrlFormat", "Page/{0}");
            builder.CloseComponent();

            builder.OpenComponent<FooterComponent>(5);
            builder.CloseComponent();

            builder.CloseElement();
        }
        #endregion
    }
}
