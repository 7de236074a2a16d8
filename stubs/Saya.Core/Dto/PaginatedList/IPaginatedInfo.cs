// Stand-in for the Saya.Core paging library, which can't be had here: only the members this project calls.
namespace Saya.Core.Dto.PaginatedList
{
    /// <summary>
    /// Where a page stands among all pages; PageIndex starts at 1.
    /// </summary>
    public interface IPaginatedInfo
    {
        int PageIndex { get; }

        int TotalPages { get; }
    }
}
