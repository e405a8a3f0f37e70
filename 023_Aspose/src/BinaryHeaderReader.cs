/// <summary>
/// Reads a header as four unsigned 32-bit values in order followed by a display mode from
/// DisplayModeReader, and returns them as AdjustmentData.
/// </summary>
internal sealed class BinaryHeaderReader : RecordReaderBase
{
    public BinaryHeaderReader()
    {
    }

    internal override Record4 ReadHeader(System.IO.BinaryReader reader)
    {
        AdjustmentData data = new AdjustmentData();
        data.SetValue1(reader.ReadUInt32());
        data.SetValue2(reader.ReadUInt32());
        data.SetValue3(reader.ReadUInt32());
        data.SetValue4(reader.ReadUInt32());
        data.SetMode((DisplayMode)new DisplayModeReader().Read(reader));
        return data;
    }
}
