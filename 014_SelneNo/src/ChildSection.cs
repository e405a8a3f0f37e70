/*
 * Builds a formatted text payload for a section that owns a RecordCollection2 of items and a
 * ContextWrapper5 context, both created with the section itself as their owner. GetPayload
 * combines the text from GetTarget, which changes with whether the items collection is empty, with
 * the context returned by GetDestination.
 */
using System;
using System.Text;

internal sealed class ChildSection : EntityBase, IHyperlink, IPacket
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private RecordCollection2 items;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ContextWrapper5 context;

    public ChildSection(ExecutionScope2 scope, IPacket parent) : base(scope, parent, 6)
    {
        items = new RecordCollection2(this);
        context = new ContextWrapper5(this);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetPayload()
    {
        return string.Format(StringTable.GetString(1522948723), GetTarget(), GetDestination());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetTarget()
    {
        // With no items only the base string is returned; otherwise the collection itself is
        // formatted into the result, so the text depends on how RecordCollection2 renders as a
        // string.
        if (items.Count() == 0)
        {
            return StringTable.GetString(1522948717);
        }

        return string.Format(StringTable.GetString(1522931826), StringTable.GetString(1522948717), GetItems());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IStringList2 GetDestination()
    {
        return context;
    }

    public RecordCollection2 GetItems()
    {
        return items;
    }
}
