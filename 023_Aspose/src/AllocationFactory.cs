/*
 * Maps each AllocationMode value to an IDataSource implementation. Create returns a new object on
 * every call, while Get returns one shared static object per mode. Both switches cover the same
 * four modes and throw NotSupportedException for any other value, with the mode's name inside the
 * message.
 */
using System;
using System.Text;

internal sealed class AllocationFactory
{
    /// <summary>
    /// Shared per-mode instances handed out by Get, so every caller of Get for a mode receives the
    /// same object.
    /// </summary>
    private static SafeAllocator standardAllocator = new SafeAllocator();
    private static ArrayFactory exactFactory = new ArrayFactory();
    private static ExactMaxStrategy exactMaxStrategy = new ExactMaxStrategy();
    private static SmallObjectStrategy smallObjectStrategy = new SmallObjectStrategy();

    public static IDataSource Create(AllocationMode mode)
    {
        return mode switch
        {
            AllocationMode.Standard => new SafeAllocator(),
            AllocationMode.Exact => new ArrayFactory(),
            AllocationMode.ExactMaxAllowed => new ExactMaxStrategy(),
            AllocationMode.SmallObject => new SmallObjectStrategy(),
            _ => throw new NotSupportedException(ResourceStrings.GetString(-1405842373) + mode.ToString() + ResourceStrings.GetString(-1405868340)),
        };
    }

    public static IDataSource Get(AllocationMode mode)
    {
        return mode switch
        {
            AllocationMode.Standard => standardAllocator,
            AllocationMode.Exact => exactFactory,
            AllocationMode.ExactMaxAllowed => exactMaxStrategy,
            AllocationMode.SmallObject => smallObjectStrategy,
            _ => throw new NotSupportedException(ResourceStrings.GetString(-1405842373) + mode.ToString() + ResourceStrings.GetString(-1405868340)),
        };
    }
}
