/// <summary>
/// Reads a record whose body is a 16-bit size followed by that many payload bytes, and shows the
/// payload as one shaped text line. ReadBody stores the bytes and marks where the data that follows
/// begins. CreateRenderedShape later turns those bytes into text through the data source's
/// DecodeString.
/// </summary>
internal sealed class BinaryPayloadRecord : BinaryRecordBase
{
    private byte[] payload;

    public BinaryPayloadRecord()
    {
    }

    protected override void ReadBody()
    {
        ushort infoSize = GetReader().ReadUInt16();
        SetPayload(GetReader().ReadBytes(infoSize));

        // An odd size would leave the reader off a two-byte boundary, so one pad byte is skipped.
        // For example, a size of 5 consumes 5 bytes plus 1.
        if (MathUtil.IsOdd(infoSize)) // Must be word aligned
            GetReader().ReadByte();

        SetDataOffset(GetReader().GetPosition());
    }

    protected override ShapedLine CreateRenderedShape(FontBase font, DataSource dataSource, float fontSize, IFontFactory fontFactory, IGlyphShaper shaper)
    {
        return TextLayoutBuilder2.CreateFromText(dataSource.DecodeString(GetPayload()), false, false, null, fontSize, font, fontFactory, shaper);
    }

    private byte[] GetPayload()
    {
        return payload;
    }

    private void SetPayload(byte[] value)
    {
        payload = value;
    }
}
