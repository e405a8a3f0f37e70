/*
 * Adds a single Task field to TaskHolderBase and passes the size straight to the base constructor.
 */
using System.Threading.Tasks;

internal sealed class TaskHolder<TKey> : TaskHolderBase<TKey>
{
    internal Task task;

    internal TaskHolder(int size)
        : base(size)
    {
    }
}
