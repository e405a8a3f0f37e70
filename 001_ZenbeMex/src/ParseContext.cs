using System.Collections.Generic;

/// <summary>
/// Keeps the current item collection together with the entries gathered while parsing.
/// </summary>
internal sealed class ParseContext
{
    private ItemCollection2 context;

    private ICollection<ItemCollection3> entries = new List<ItemCollection3>();

    public ParseContext(ItemCollection2 context = null)
    {
        // A null argument is replaced by a fresh collection, so GetContext never returns null
        // right after construction.
        SetContext(context ?? new ItemCollection2());
    }

    /// <summary>
    /// Gets value of the context.
    /// </summary>
    /// <returns>The value of the context.</returns>
    public ItemCollection2 GetContext()
    {
        return context;
    }

    /// <summary>
    /// Sets the value of the context.
    /// </summary>
    /// <param name="value">The new value of the context.</param>
    public void SetContext(ItemCollection2 value)
    {
        context = value;
    }

    /// <summary>
    /// Gets value of the entries.
    /// </summary>
    /// <returns>The value of the entries.</returns>
    public ICollection<ItemCollection3> GetEntries()
    {
        return entries;
    }

    /// <summary>
    /// Sets the value of the entries.
    /// </summary>
    /// <param name="value">The new value of the entries.</param>
    public void SetEntries(ICollection<ItemCollection3> value)
    {
        entries = value;
    }
}
