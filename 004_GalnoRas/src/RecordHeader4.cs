/// <summary>
/// Reads a two-byte marker and then a four-byte length from a DataReader; ReadFrom must run before
/// either getter means anything.
/// </summary>
internal sealed class RecordHeader4
{
    private ushort marker;
    private uint length;
    
    internal void ReadFrom(DataReader reader)
    {
        marker = reader.ReadUInt16();
        length = reader.ReadUInt32();
    }
    
    public ushort GetMarker()
    {
        return marker;
    }

    internal uint GetLength()
    {
        return length;
    }
}
