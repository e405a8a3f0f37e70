/*
 * Binary record holding an array of 16-bit codes read from its start offset.
 */
using SelneNo;

internal sealed class IndexedSegment : BinaryRecord
{
    private ushort[] codes;
    private ElementList2 elements;

    internal IndexedSegment(long offset, long length, ElementList2 elements)
        : base(offset, length)
    {
        this.elements = elements;
    }

    /// <summary>
    /// Read must run first. Before it, codes is null, so this throws NullReferenceException and
    /// GetCodes returns null.
    /// </summary>
    public int GetCodeCount()
    {
        return codes.Length;
    }

    public ushort[] GetCodes()
    {
        return codes;
    }

    internal override void Read(BinaryStreamReader binaryReader)
    {
        binaryReader.Seek(StartOffset);
        codes = BinaryRecord.ReadUShortList(binaryReader).ToArray();
    }
}
