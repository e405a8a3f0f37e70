/*
 * Node that carries a single name, optionally with a priority passed to the base, and whose only
 * entry is a file data source built from that name.
 */
using System.Collections.Generic;
internal sealed class NamedNode : FontSourceBase2
{
    private readonly string name;

    public NamedNode(string name)
    {
        this.name = name;
    }

    public NamedNode(string name, int priority) : base(priority)
    {
        this.name = name;
    }

    public string GetName()
    {
        string value = this.name;
        return value;
    }

    public override IEnumerable<IEntryProvider> GetEntries()
    {
        IEntryProvider[] entries = new IEntryProvider[1];
        entries[0] = new FileDataSource(this.name);
        return entries;
    }
}
