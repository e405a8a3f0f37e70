/*
 * A handle-based object carrying a GlyphIndexMap owner and a list of ushort index lists. Its type
 * name comes from a resource string.
 */
using System.Collections.Generic;

internal sealed class SourceTable : HandleBase2
{
    private GlyphIndexMap owner;

    private List<List<ushort>> indexLists = new List<List<ushort>>();

    internal SourceTable(long handle, int type)
        : base(handle, type)
    {
    }

    public GlyphIndexMap GetOwner()
    {
        return owner;
    }

    /// <summary>
    /// Returns the live list, so callers edit it in place.
    /// </summary>
    public List<List<ushort>> GetIndexLists()
    {
        return indexLists;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923715908);
    }
}
