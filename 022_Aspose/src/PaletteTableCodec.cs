/// <summary>
/// Pixel processor built around an aqy settings object that must not be null. It starts with four
/// empty channel table slots. Its nested structs pair sample indices with weights and group those
/// pairs under a total weight.
/// </summary>
internal sealed class PaletteTableCodec : IPixelProcessor
{
    byte[][,] sourceTables;
    byte[][,] targetTables;
    byte[][,] channelTables;
    aqy settings;
    public PaletteTableCodec(aqy settings)
    {
        this.settings = settings;
        if (this.settings == null)
        {
            throw new System.ArgumentNullException(StringTable.szd(1625575067));
        }
        channelTables = new byte[0x04][,];
    }
    private struct SampleEntry
    {
        public int index;
        public double weight;
    }
    
    private struct SampleGroup
    {
        public PaletteTableCodec.SampleEntry[] entries;
        public double totalWeight;
    }
}
