/*
 * Base holder for three things: a numeric code that starts at -1, a string-keyed attribute
 * dictionary, and a list of ActionBinding entries that subclasses fill.
 */
using System.Collections.Generic;

internal abstract class PropertyContainer
{
    protected readonly List<ActionBinding> entries;
    private int code;
    private Dictionary<string, object> attributes;

    internal PropertyContainer()
    {
        this.SetCode(-1);
        this.SetAttributes(new Dictionary<string, object>());
        this.entries = new List<ActionBinding>();
    }

    internal int GetCode()
    {
        return this.code;
    }

    internal void SetCode(int value)
    {
        this.code = value;
    }

    public Dictionary<string, object> GetAttributes()
    {
        return this.attributes;
    }

    public void SetAttributes(Dictionary<string, object> value)
    {
        this.attributes = value;
    }

    /// <summary>
    /// Returns a copy, so callers cannot change the list.
    /// </summary>
    public ActionBinding[] GetEntries()
    {
        return this.entries.ToArray();
    }
}
