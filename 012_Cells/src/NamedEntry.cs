using System.Collections.Generic;

internal sealed class NamedEntry
{
    internal string Label;

    internal List<ChildEntry> Children;

    [Tracked]
    private readonly NamedItemList owner;

    private string name;

    private string value;

    internal NamedEntry(NamedItemList owner, string name, string value)
    {
        this.owner = owner;
        this.name = name;
        this.value = value;
        Children = new List<ChildEntry>();
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <returns>The name.</returns>
    public string GetName()
    {
        return this.name;
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <returns>The value.</returns>
    public string GetValue()
    {
        return this.value;
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetValue(string value)
    {
        // Setting a value marks the owning list's owner as modified even when the value is the
        // same.
        this.value = value;
        this.owner.Owner.IsModified = true;
    }
}
