/*
 * Renders a fixed page footer as one static markup block: a horizontal rule followed by two small
 * paragraphs, with no parameters or state.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Takina.WebPage.Components;

public class FooterComponent : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0,
            "<footer><hr class=\"py-0 mt-4 mb-2\">\r\n" +
            "    <p class=\"fw-bold mb-0\" style=\"font-size:.9rem;\"> &copy; 2017-2022 </p> \r\n" +
            "    <p class=\"text-muted\" style=\"font-size:.8rem;\">喵</p></footer>");
    }
}
