/*
 * Pairs a FieldMarkerType source with the author and timestamp held by BorderEntry. The
 * one-argument constructor passes an empty author and DateTime.MinValue. The explicit INode.Parent
 * returns a MemberwiseClone of the entry, not a separate parent object.
 */
using System;
using System.ComponentModel;

internal sealed class CloneableEntry : BorderEntry, INode
{
    private readonly FieldMarkerType source;

    internal CloneableEntry(FieldMarkerType source)
        : this(source, string.Empty, DateTime.MinValue)
    {
    }

    internal CloneableEntry(FieldMarkerType source, string author, DateTime dateTime)
        : base(author, dateTime)
    {
        this.source = source;
    }

    internal CloneableEntry CloneShallow()
    {
        return (CloneableEntry)MemberwiseClone();
    }

    internal FieldMarkerType GetSource()
    {
        return source;
    }

    public bool IsLeaf()
    {
        return false;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    INode INode.Parent()
    {
        return CloneShallow();
    }
}
