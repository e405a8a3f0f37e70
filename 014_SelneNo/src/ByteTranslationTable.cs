/// <summary>
/// Holds two 256-entry ushort arrays, one forward and one reverse map.
/// </summary>
internal sealed class ByteTranslationTable
{
    internal ushort[] forwardMap;
    internal ushort[] reverseMap;

    public ByteTranslationTable()
    {
        this.forwardMap = new ushort[256];
        this.reverseMap = new ushort[256];
    }
}
