/*
 * Holds three lists of glyph index maps plus a list of ushort pairs, all keyed by a handle and
 * kind given to the base class.
 */
using System.Collections.Generic;

internal class ColladaGeometryGroup : HandleBase2
{
    protected List<GlyphIndexMap> PrimaryItems = new List<GlyphIndexMap>();
    protected List<GlyphIndexMap> SecondaryItems = new List<GlyphIndexMap>();
    protected List<GlyphIndexMap> TertiaryItems = new List<GlyphIndexMap>();
    protected List<UShortPair> Entries = new List<UShortPair>();

    internal ColladaGeometryGroup(long handle, int kind) : base(handle, kind)
    {
    }

    /// <summary>
    /// The list getters return the live lists, so changes made by callers are seen by this group.
    /// </summary>
    public List<GlyphIndexMap> GetPrimaryItems()
    {
        return PrimaryItems;
    }

    public List<GlyphIndexMap> GetSecondaryItems()
    {
        return SecondaryItems;
    }

    public List<GlyphIndexMap> GetTertiaryItems()
    {
        return TertiaryItems;
    }

    public int GetEntryCount()
    {
        return Entries.Count;
    }

    /// <summary>
    /// An index outside 0..Count-1 throws ArgumentOutOfRangeException.
    /// </summary>
    public UShortPair GetEntry(int index)
    {
        return Entries[index];
    }

    /// <summary>
    /// Returns a snapshot copy; changing the array does not touch the stored entries.
    /// </summary>
    public UShortPair[] GetEntries()
    {
        return Entries.ToArray();
    }

    internal override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923716744);
    }
}
