// Stand-in for the Saya.Core paging library, which can't be had here: only the members this project calls.
using System;
using System.Collections.Generic;
using Saya.Core.Dto.PaginatedList;

namespace Saya.Core.PaginatedList
{
    /// <summary>
    /// One page of items, with the count of items on all pages.
    /// </summary>
    public class PaginatedList<T> : List<T>, IPaginatedInfo
    {
        public PaginatedList(IEnumerable<T> items, long count, int pageIndex, int pageSize)
            : base(items)
        {
            ItemCount = count;
            PageIndex = pageIndex;
            TotalPages = (int)Math.Ceiling(count / (double)pageSize);
        }

        public long ItemCount { get; }

        public int PageIndex { get; }

        public int TotalPages { get; }
    }
}
