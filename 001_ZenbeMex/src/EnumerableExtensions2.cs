using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

internal static class EnumerableExtensions2
{
    [return: MemberNames(new string[] { "Item", "Index" })]
    public static IEnumerable<Pair3<T, int>> WithIndex<T>(this IEnumerable<T> items)
    {
        return items.Select((item, index) => new Pair3<T, int>(item, index));
    }

    /// <summary>
    /// Asynchronously invokes given <paramref name="selector"/> for each item in enumeration
    /// with max degree of parallelism of <paramref name="threadCount"/>.
    /// </summary>
    /// <param name="source">Enumerable.</param>
    /// <param name="selector">Transformation.</param>
    /// <param name="threadCount">Degree of parallelism.</param>
    /// <returns>Task.</returns>
    public static Task ForEachAsync<TItem>(this IReadOnlyCollection<TItem> source, Func<TItem, Task> selector, ThreadCount threadCount)
    {
        // An empty source completes immediately without creating the processor.
        if (!source.Any()) { return Task.CompletedTask; }

        // All items are posted before Complete, so completion covers every item.
        BatchProcessor<TItem> queue = new BatchProcessor<TItem>(selector, (ParallelOptions)threadCount);
        foreach (TItem item in source) { queue.Post(item); }
        queue.Complete();
        return queue.GetCompletion();
    }

    /// <summary>
    /// Asynchronously invokes given <paramref name="selector"/> for each item in enumeration
    /// with max degree of parallelism of <paramref name="threadCount"/>.
    /// </summary>
    /// <param name="source">Enumerable.</param>
    /// <param name="selector">Quavalior.</param>
    /// <param name="threadCount">Degree of parallelism.</param>
    /// <typeparam name="TItem">Enumerable type.</typeparam>
    /// <typeparam name="TResult">Selector result type.</typeparam>
    /// <returns>Task.</returns>
    public static async Task<IList<TResult>> SelectAsync<TItem, TResult>(this IReadOnlyCollection<TItem> source, Func<TItem, Task<TResult>> selector, ThreadCount threadCount)
    {
        // An empty source returns an empty list without creating the pipeline.
        if (!source.Any()) { return new List<TResult>(); }

        BatchPipeline<TItem, TResult> pipeline = new BatchPipeline<TItem, TResult>(selector, (ParallelOptions)threadCount);
        ResultHolder<TResult> results = new ResultHolder<TResult>();
        RetryPolicy policy = new RetryPolicy();
        policy.SetEnabled(true);
        // Disposing the link detaches the result holder once results have been read or the wait
        // has failed.
        using (pipeline.LinkTo(results, policy))
        {
            foreach (TItem item in source) { BatchAdd.Post(pipeline, item); }
            pipeline.Complete();
            await pipeline.GetCompletion().ConfigureAwait(false);
            IList<TResult> itemResults;
            if (results.TryGetResult(out itemResults)) { return itemResults; }
            // Reached only if the holder has no results after the pipeline completed.
            throw new InvalidOperationException("Cannot get results after we waited for all tasks to complete.");
        }
    }

    public static bool HasElementOfType<TChild, TItem>(this IReadOnlyList<TItem> children) where TChild : TItem
    {
        for (int i = 0; i < children.Count; i++)
            if (children[i] is TChild)
                return true;

        return false;
    }
}
