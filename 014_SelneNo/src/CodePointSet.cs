/*
 * Holds an attribute record's list of 16-bit code points and an owning GlyphMap. GetCount reports
 * the list size, and ToArray returns the values as a new array.
 */
using System.Collections.Generic;

internal sealed class CodePointSet : AttributeBase
{
    private GlyphMap owner;

    private List<ushort> codePoints = new List<ushort>();

    internal CodePointSet(long @from, int length) : base(@from, length)
    {
    }

    public GlyphMap GetOwner()
    {
        return owner;
    }

    public int GetCount()
    {
        return codePoints.Count;
    }

    public ushort[] ToArray()
    {
        return codePoints.ToArray();
    }

    internal override string Kind => StringTable.GetString(1522870692);
}
