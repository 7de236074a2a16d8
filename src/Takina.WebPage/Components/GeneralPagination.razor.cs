/*
 * Renders a Bootstrap-styled pagination bar from the paging state and URL pattern given by a
 * parent. BuildRenderTree writes a previous arrow, then numbered links, then a next arrow. Every
 * href is built by formatting UrlFormat with a page number. AddStepItem supplies the shared markup
 * for both arrows.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Saya.Core.Dto.PaginatedList;

namespace Takina.WebPage.Components
{
    public class GeneralPagination : ComponentBase
    {
        [Parameter]
        public IPaginatedInfo PaginatedInfo { set; get; }

        [Parameter]
        public string UrlFormat { set; get; }

        /// <summary>
        /// Page numbers start at one, and any index of one or less counts as the first page, which
        /// disables the previous arrow.
        /// </summary>
        private bool IsFirstPage()
        {
            return PaginatedInfo.PageIndex <= 1;
        }

        private bool IsLastPage()
        {
            // The next arrow is disabled only when the index exactly equals TotalPages.
            return PaginatedInfo.PageIndex == PaginatedInfo.TotalPages;
        }

        private string GetUrlByIndex(int index)
        {
            // UrlFormat needs a {0} placeholder; for example "/page/{0}" with index 3 yields
            // "/page/3".
            return string.Format(UrlFormat, index);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "nav");
            builder.OpenElement(1, "ul");
            builder.AddAttribute(2, "class", "pagination pagination-sm");

            AddStepItem(builder, 3, IsFirstPage(), PaginatedInfo.PageIndex - 1, "Previous", "&laquo;");

            // Numbered links appear only while the current index is eight or less; beyond that,
            // only the two arrows render.
            if (PaginatedInfo.PageIndex <= 8)
            {
                for (int page = 1; page <= PaginatedInfo.TotalPages; page++)
                {
                    builder.OpenElement(10, "li");
                    builder.AddAttribute(11, "class", "page-item " + (PaginatedInfo.PageIndex == page ? "active" : string.Empty));
                    builder.OpenElement(12, "a");
                    builder.AddAttribute(13, "class", "page-link");
                    builder.AddAttribute(14, "href", GetUrlByIndex(page));
                    builder.AddContent(15, page);
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }

            AddStepItem(builder, 16, IsLastPage(), PaginatedInfo.PageIndex + 1, "Next", "&raquo;");

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Writes frames from sequence to sequence + 6, so callers space their bases apart:
        /// previous uses 3 to 9, page items 10 to 15, next 16 to 22. A disabled item keeps its href
        /// to targetIndex; only its class changes.
        /// </summary>
        private void AddStepItem(RenderTreeBuilder builder, int sequence, bool disabled, int targetIndex, string label, string symbol)
        {
            builder.OpenElement(sequence, "li");
            builder.AddAttribute(sequence + 1, "class", "page-item " + (disabled ? "disabled" : string.Empty));
            builder.OpenElement(sequence + 2, "a");
            builder.AddAttribute(sequence + 3, "class", "page-link");
            builder.AddAttribute(sequence + 4, "href", GetUrlByIndex(targetIndex));
            builder.AddAttribute(sequence + 5, "aria-label", label);
            builder.AddMarkupContent(sequence + 6, $"<span aria-hidden=\"true\">{symbol}</span>");
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
