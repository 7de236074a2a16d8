using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace Takina.WebPage
{
    /// <summary>
    /// Root component: routes each address to the page of this assembly that declares it.
    /// </summary>
    public class App : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Router>(0);
            // Only pages declared in this assembly are routed; pages in other assemblies are never
            // found.
            builder.AddAttribute(1, "AppAssembly", typeof(App).Assembly);
            // Sequence numbers inside the fragments continue on from the outer ones; they only
            // need to stay constant per call site.
            builder.AddAttribute(2, "Found", (RenderFragment<RouteData>)(routeData => foundBuilder =>
            {
                foundBuilder.OpenComponent<RouteView>(3);
                foundBuilder.AddAttribute(4, "RouteData", routeData);
                foundBuilder.CloseComponent();
            }));
            builder.AddAttribute(5, "NotFound", (RenderFragment)(notFoundBuilder =>
                notFoundBuilder.AddMarkupContent(6, "<div class=\"container pt-5\"><p>这里什么都没有</p></div>")));
            builder.CloseComponent();
        }
    }
}
