using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

/// <summary>
/// Pattern resource loader
/// </summary>
[Tag]
internal sealed class PsdPatternFormatHandler : IStreamProbe
{
    #region Public Methods
    /// <summary>
    /// Determines if he specified image resource has correct signature
    /// </summary>
    /// <param name="stream">The container.</param>
    /// <param name="id">The id.</param>
    /// <returns>True if loadder can load specified image resource; otherwise, false</returns>
    public bool IsValidHeader(StreamContainer stream, int id)
    {
        bool result = false;

        byte[] sig = new byte[8];
        if (stream.Read(sig) == 8)
        {
            int inta = ByteOrderConverter.ReadInt32BigEndian(sig, 0);
            int intb = ByteOrderConverter.ReadInt32BigEndian(sig, 4);

            result = inta == 943868237 && intb == 1349797484;
        }
        return result;
    }
    /// <summary>
    /// Loads the image resource from the specified stream container.
    /// </summary>
    /// <param name="stream">The container.</param>
    /// <param name="id">The id.</param>
    /// <returns>Loaded image resource</returns>
    public ResourceBase ReadHeader(StreamContainer stream, int id)
    {
        int offset = 8;
        stream.Seek(offset, SeekOrigin.Begin);
        var length = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4), 0);
        if (ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4), 0) != 16)
            throw new PsdImageException(StringDecoder.DecodeString(312893734));

        var res = ReadPatternBaseData(stream);
        stream.Seek(offset + length + 4, SeekOrigin.Begin);

        return res;
    }
    #endregion

    private static PatternFillRecord ReadPatternBaseData(StreamContainer stream)
    {
        PsdIoHelpers.ReadSwappedUnicodeString(stream);
        new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(stream));

        // Read patterns list from stream
        int count = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4), 0);
        PatternFill patters = new PatternFill();

        for (int i = 0; i < count; i++)
        {
            KeyedStreamBlock pattern = FormatHandlerRegistry2.LoadImage(stream.Stream);
            PsdDescriptorConverter.ReadDescriptor(patters, pattern);
        }

        var record = new PatternFillRecord(patters.PatternName, patters.PatternId);
        record.SetScale(patters.Scale);
        record.SetIsLinkedWithLayer(patters.Linked);
        record.SetAlignWithLayer(patters.AlignWithLayer);
        record.SetOffset(new Point(patters.HorizontalOffset, patters.VerticalOffset));
        return record;
    }
}
