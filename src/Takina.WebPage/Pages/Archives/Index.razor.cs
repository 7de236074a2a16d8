/*
 * Redirects an archive URL to the matching post page. While the redirect runs, it shows a notice
 * with the target address.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Takina.WebPage.Pages.Archives
{
    [Route("/Archives/{Id:int}")]

    public class Index : ComponentBase
    {
        #region Parameter
        [Inject]
        public NavigationManager NavigationManager { set; get; }

        [Parameter]
        public int Id { get; set; }
        #endregion

        #region Lifecycles
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The relative path resolves against the base URI. ForceLoad makes the browser do a
            // full load instead of client-side routing, and ReplaceHistoryEntry keeps the archive
            // URL out of back-navigation history.
            NavigationManager.NavigateTo($"Post/{Id}", new NavigationOptions()
            {
                ForceLoad = true,
                ReplaceHistoryEntry = true
            });
        }
        #endregion

        #region Render
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Built from BaseUri the same way the navigation target resolves, so the notice shows
            // the exact address being loaded, e.g. the base URI followed by Post/7 for Id 7.
            string targetUrl = $"{NavigationManager.BaseUri}Post/{Id}";

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container pt-5");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card card-body shadow");
            builder.AddMarkupContent(4, "<h6 class=\"card-title\">本页面的地址可能发生变化</h6>\r\n        ");

            builder.OpenElement(5, "p");
            builder.AddMarkupContent(6, "正在尝试将您跳转到 ");
            builder.AddContent(7, targetUrl);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }
        #endregion
    }
}
