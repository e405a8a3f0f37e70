/*
 * Holds a collection of ordered item lists together with execution options. Building it without
 * options creates a default ExecutionOptions, so the context starts non-null unless it is later
 * set to null.
 */
using System.Collections.Generic;

internal sealed class MessageBundle
{
    private ExecutionOptions context;
    private ICollection<OrderedItemList> entries = new List<OrderedItemList>();

    public MessageBundle(ExecutionOptions options = null)
    {
        SetContext(options ?? new ExecutionOptions());
    }

    public ExecutionOptions GetContext()
    {
        return context;
    }

    public void SetContext(ExecutionOptions value)
    {
        context = value;
    }

    public ICollection<OrderedItemList> GetEntries()
    {
        return entries;
    }

    public void SetEntries(ICollection<OrderedItemList> value)
    {
        entries = value;
    }
}
