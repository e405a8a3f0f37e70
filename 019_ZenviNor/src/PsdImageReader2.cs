using System;
using System.Text;

using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

[StringValue]
internal sealed class PsdImageReader2 : IStreamProbe
{
    /// <summary>
    /// Detects if the stream contains data in this format.
    /// </summary>
    /// <param name="stream">The stream to examine.</param>
    /// <param name="headerSize">The base header size.</param>
    /// <returns><c>true</c> if valid data found; <c>false</c> otherwise.</returns>
    public bool Probe(StreamContainer stream, int headerSize)
    {
        Int32 lSgnVal;
        Int32 lSzVal;

        var rv = false;
        var headerBytes = new byte[8];
        
        if (stream.Read(headerBytes) == 8)
        {
            lSgnVal = BigEndianConverter.ReadInt32BigEndian(headerBytes, 0);
            lSzVal = BigEndianConverter.ReadInt32BigEndian(headerBytes, 4);

            // Both big-endian 32-bit words must match these constants exactly. A short read
            // returns false.
            if (0x3842494D == lSgnVal &&
                0x5074466C == lSzVal)
                rv = true;
        }

        return rv;
    }

    /// <summary>
    /// Reads the text label block from the <see cref="StreamContainer"/>.
    /// </summary>
    /// <param name="stream">The <see cref="StreamContainer"/> to get data from.</param>
    /// <param name="headerSize">The base header size.</param>
    /// <returns>The <see cref="ChunkDescriptor"/> instance containing the text label.</returns>
    public ChunkDescriptor Open(StreamContainer stream, int headerSize)
    {
        int rndOffBase;

        // The block length starts right after the 8-byte signature.
        rndOffBase = 8;
        
        stream.Seek(rndOffBase, SeekOrigin.Begin);

        int length = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0);
        // The word after the length must equal 16, otherwise the data is rejected with an
        // exception.
        if (BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0) != 16)
            throw new PsdImageException(ResourceStrings2.GetString(-923780885));

        TextLabel3 label = ReadLabel(stream);

        // Seeking to the block end measured from the length field skips any trailing data that
        // ReadLabel did not consume. The +4 accounts for the 4-byte length field itself.
        stream.Seek(rndOffBase + length + 4, SeekOrigin.Begin);
        return label;
    }

    private static TextLabel3 ReadLabel(StreamContainer stream)
    {
        // These two reads only advance the stream, and their results are discarded.
        PsdStreamHelper.ReadSwappedUnicodeStream(stream);
        new CadName(PsdStreamHelper.ReadLengthPrefixedBytes(stream));

        int count = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0);
        PatternFill fill = new PatternFill();
        // Each of the count segments is merged into the same fill, so later items overwrite
        // earlier values.
        for (int i = 0; i < count; i++)
        {
            ContainerSegment segment = ImageHandlerRegistry4.LoadImage(stream.Stream);
            PsdDescriptorMapper.ReadTextItem(fill, segment);
        }

        TextLabel3 label = new TextLabel3(fill.GetAuthor(), fill.GetDescription());
        label.SetScale(fill.GetOpacity());
        label.SetIsVisible(fill.GetIsVisible());
        label.SetShowFrame(fill.GetShowOutline());
        label.SetLocation(new Point(fill.GetWidth(), fill.GetHeight()));
        return label;
    }
}
