/// <summary>
/// Builds a map from 16-bit keys to indices using two load actions registered at construction,
/// which the base class runs when the data is read. The list action reads a count and maps each
/// following value to its position in the list. The range action reads groups of first value, last
/// value and start index, and maps every value from first to last, inclusive, to the start index
/// plus its distance from first. The lookups here read the base class's tags dictionary and tag
/// count.
/// </summary>
internal sealed class ColorIndexTable : MappingBase
{
    
    internal ColorIndexTable(long position, long typeId)
        : 
            base(position, typeId, StringTable.DecodeString(2109590956))
    {
        loadSubIfdsDataLocalization();
    }
    
    internal ColorIndexTable(long position)
        : 
            base(position, StringTable.DecodeString(2109590956))
    {
        loadSubIfdsDataLocalization();
    }
    
    public int GetCount()
    {
        return tagCount;
    }
    
    protected override string GetName()
    {
        return StringTable.DecodeString(2109590956);
    }
    
    public bool Contains(EquatableKey exifTag)
    {
        return tags.ContainsKey(exifTag);
    }
    
    public int IndexOf(EquatableKey exifTag)
    {
        return this.GetTagIndex(exifTag);
    }
    
    public int GetKeyCount()
    {
        return tags.Keys.Count;
    }
    
    private void loadSubIfdsDataLocalization()
    {
        // The list loader is registered before the range loader, so the base receives them in that
        // order.
        this.AddLoadAction(new MappingBase.ListLoader(loadExifVersion));
        this.AddLoadAction(new MappingBase.RangeLoader(loadExifMandatoryTagLoad));
    }
    
    private void loadExifVersion(BigEndianReader2 reader)
    {
        int countVersion = reader.ReadUInt16Raw();
        for (int i = 0; i < countVersion; i++)
        {
            ushort value = reader.ReadUInt16Raw();
            this.SetTag(new OffsetValue(value), i);
        }
    }
    
    private void loadExifMandatoryTagLoad(BigEndianReader2 reader)
    {
        // Each group is three 16-bit values: range start, inclusive range end, and the index given
        // to the range start.
        int counter = reader.ReadUInt16Raw();
        for (int i = 0; i < counter; i++)
        {
            uint offset1 = reader.ReadUInt16Raw();
            uint offset2 = reader.ReadUInt16Raw();
            uint countOffset = reader.ReadUInt16Raw();
            // For example, first 10, last 12 and start 100 map 10 to 100, 11 to 101 and 12 to 102.
            // The bound is an unsigned int, so a last value of 65535 still ends the loop. A last
            // value below first maps nothing.
            for (uint j = offset1; j < offset2 + 1u; j++)
            {
                this.SetTag(new OffsetValue(j), (int)(countOffset + j - offset1));
            }
        }
    }
}
