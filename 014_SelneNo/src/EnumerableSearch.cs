/*
 * Finds the first chunk of a kind or the first page by passing a null predicate to other FindFirst
 * overloads, and runs an action on each item through a new Dispatcher started per item.
 */
using System.Collections.Generic;

internal sealed partial class EnumerableSearch
{
    public static DjvuChunk FindFirst(IEnumerable<DjvuChunk> chunks, BlockKind2 kind)
    {
        return FindFirst(chunks, kind, (ItemPredicate<DjvuChunk, bool>)null);
    }

    public static PageInfo2 FindFirst(IEnumerable<PageInfo2> pages)
    {
        return FindFirst(pages, (ItemPredicate<PageInfo2, bool>)null);
    }

    public static void ForEachInvoke<T>(IEnumerable<T> items, Action1<T> action)
    {
        foreach (T item in items)
        {
            Dispatcher<T> dispatcher = new Dispatcher<T>(new ActionHandler<T>(action.Invoke));
            dispatcher.Start(item);
        }
    }
}
