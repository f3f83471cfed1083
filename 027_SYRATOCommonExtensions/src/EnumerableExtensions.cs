using System;
using System.Collections.Generic;
using System.Linq;

namespace SYRATO.CommonExtensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Left outer join: every outer element appears once per matching inner element, or once
        /// with the default of TInner (null for classes) when nothing matches.
        /// </summary>
        public static IEnumerable<TResult> LeftJoin<TOuter, TInner, TKey, TResult>(this IEnumerable<TOuter> outer, IEnumerable<TInner> inner,
            Func<TOuter, TKey> outerKeySelector, Func<TInner, TKey> innerKeySelector, Func<TOuter, TInner, TResult> resultSelector)
        {
            return outer.GroupJoin(inner, outerKeySelector, innerKeySelector, (outerItem, innerItems) => new { outerItem, innerItems })
                        .SelectMany(joined => joined.innerItems.DefaultIfEmpty(), (joined, innerItem) => resultSelector(joined.outerItem, innerItem));
        }
    }
}
