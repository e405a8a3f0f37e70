/*
 * LINQ-style helpers that pair items with their positions, run an async handler over each item
 * through a task pool, optionally gather the handler results into a list, and test whether a list
 * holds an element of a given subtype. Both parallel helpers follow one sequence: build the pool,
 * add every item, call CompleteAdding, then await RunAndAwait. An empty collection returns at once
 * without building a pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

internal static class ImplementationDetailsExtensions
{
    public static IEnumerable<(T, int)> Indexed<T>(this IEnumerable<T> self)
    {
        // Deferred; each item is paired with its zero-based position, so {a, b} yields (a, 0) then
        // (b, 1).
        return self.Select((item, i) => (item, i));
    }
    public static Task ForEachParallel<TItem>(this IReadOnlyCollection<TItem> collection, Func<TItem, Task> handle, ParallelTasksRunningOptions poolOptions)
    {
        if (!collection.Any())
        {
            return Task.CompletedTask;
        }

        TaskPool<TItem> tasksPool = new TaskPool<TItem>(handle, poolOptions);
        foreach (TItem item in collection)
        {
            tasksPool.Add(item);
        }
        tasksPool.CompleteAdding();

        return tasksPool.RunAndAwait();
    }
    public static async Task<IList<TResult>> SelectParallel<TItem, TResult>(this IReadOnlyCollection<TItem> collection, Func<TItem, Task<TResult>> handle, ParallelTasksRunningOptions poolOptions)
    {
        if (!collection.Any())
        {
            return new List<TResult>();
        }

        TaskPoolWithResult<TItem, TResult> tasksPool = new TaskPoolWithResult<TItem, TResult>(handle, poolOptions);
        ResultsContainer<TResult> results = new ResultsContainer<TResult>();
        ResultsCollectingOptions collectingOptions = new ResultsCollectingOptions();
        collectingOptions.SetCollectAll(true);

        using IDisposable subscription = tasksPool.RunInParallel(results, collectingOptions);

        // The results subscription is opened before the first Add and stays open through
        // RunAndAwait; the using disposes it only when the method returns.
        foreach (TItem i in collection)
        {
            tasksPool.Add(i);
        }

        tasksPool.CompleteAdding();

        await tasksPool.RunAndAwait().ConfigureAwait(false);

        if (!results.TryGetListOfResults(out IList<TResult> list2))
        {
            throw new InvalidOperationException(SR.Bug_ReportingImpossibleState);
        }

        return list2;
    }
    public static bool Is<TChild, TItem>(this IReadOnlyList<TItem> @this) where TChild : TItem
    {
        // Linear scan that stops at the first match; an empty list gives false, and null elements
        // never match the type test.
        for (int num = 0; num < @this.Count; num++)
        {
            if (@this[num] is TChild)
            {
                return true;
            }
        }
        return false;
    }
}
