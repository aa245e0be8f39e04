// Stand-in for the X.PagedList package, which the registry does not serve: only what the news
// list calls, ToPagedList over a list, and what its view reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace X.PagedList
{
    public class PagedList<T> : IEnumerable<T>
    {
        private readonly List<T> polozky;

        public PagedList(IEnumerable<T> vse, int pageNumber, int pageSize)
        {
            // Stránky se číslují od 1, nižší číslo se odmítne.
            if (pageNumber < 1)
                throw new ArgumentOutOfRangeException(nameof(pageNumber), pageNumber, "PageNumber cannot be below 1.");
            var seznam = vse.ToList();
            PageNumber = pageNumber;
            PageCount = (seznam.Count + pageSize - 1) / pageSize;
            polozky = seznam.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
        }

        public int PageNumber { get; }
        public int PageCount { get; }
        public bool HasPreviousPage => PageNumber > 1;
        public bool HasNextPage => PageNumber < PageCount;

        public IEnumerator<T> GetEnumerator() => polozky.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class PagedListExtensions
    {
        public static PagedList<T> ToPagedList<T>(this IEnumerable<T> vse, int pageNumber, int pageSize)
            => new PagedList<T>(vse, pageNumber, pageSize);
    }
}
