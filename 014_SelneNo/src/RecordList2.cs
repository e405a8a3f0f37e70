/// <summary>
/// After the base constructor has read from the bit stream, reads a 16-bit count and then that many
/// Entry objects in order; GetDisplayText shows only the box type.
/// </summary>
internal sealed class RecordList2 : FlaggedRecord
{
    private ushort cProtocol;
    private Entry[] records;


    public RecordList2(BitStreamReader imageStream, ulong dataSize):base(imageStream, BoxType.ipro, dataSize)
    {
        cProtocol = (ushort) imageStream.ReadBits(16);
        records = new Entry[cProtocol];
        for (int i = 1; i <= cProtocol; i++)
        {
            records[i-1] = new Entry(imageStream);
        }
    }

    public string GetDisplayText()
    {
        return $"{BoxType}";
    }
}
