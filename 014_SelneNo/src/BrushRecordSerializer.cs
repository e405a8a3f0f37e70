/// <summary>
/// Fills a RawDecodeState from the active reader of a NestedStreamContext. Write reads the value
/// block and then the color matrix in one pass. WriteWithHeader reads only the piece chosen by
/// eventId, so a series of events can fill the state bit by bit. WriteWithTag hands the state to
/// BeginLayer on the context's options.
/// </summary>
internal sealed class BrushRecordSerializer : CmxRecordReader2, IRecordWriter<RawDecodeState>
{
    public void Write(NestedStreamContext reader, RawDecodeState image)
    {
        this.ReadValues(reader, image);

        // The color matrix is read after the value block from the same reader, so swapping these
        // two steps would shift every field read.
        image.SetColorMatrix(reader.GetActiveWriter().bivm());
    }

    public void WriteWithHeader(NestedStreamContext reader, RawDecodeState image, byte eventId, System.Int32 size)
    {
        // Only ids 1, 2 and 5 read anything. Any other id, and the size argument, leave the reader
        // and the state as they were.
        switch (eventId)
        {
            case 1:
                this.ReadValues(reader, image);
                break;
            case 2:
                image.SetColorMatrix(reader.GetActiveWriter().bivm());
                break;
            case 5:
                this.ReadEnabledFlag(reader, image);
                break;
        }
    }

    public void WriteWithTag(NestedStreamContext reader, RawDecodeState image, ushort flag)
    {
        reader.GetOptions().BeginLayer(image);
    }

    private void ReadValues(NestedStreamContext reader, RawDecodeState image)
    {
        // The value block is two 16-bit values, then two 32-bit counts (12 bytes in all), then the
        // label read by bivn.
        image.SetFirstValue(reader.GetActiveWriter().ReadUInt16());
        image.SetSecondValue(reader.GetActiveWriter().ReadUInt16());
        image.SetFirstCount(reader.GetActiveWriter().ReadUInt32());
        image.SetSecondCount(reader.GetActiveWriter().ReadUInt32());
        image.SetLabel(reader.GetActiveWriter().bivn());
        // A freshly read value block always marks the state enabled; only event 5 can clear it.
        image.SetIsEnabled(true);
    }

    private void ReadEnabledFlag(NestedStreamContext reader, RawDecodeState image)
    {
        // Any nonzero byte counts as enabled: 2 gives true and 0 gives false.
        image.SetIsEnabled(reader.GetActiveWriter().ReadByte() > 0);
    }
}
