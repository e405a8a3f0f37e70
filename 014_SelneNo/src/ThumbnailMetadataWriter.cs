/// <summary>
/// Writes an image object. The caller's callback fills the object's stream, the base class writes
/// it, and an optional mask section follows. The header records the width, the height, a label
/// built from ModeDescriptor's mode zero, the value 8 and, when a mask exists, the mask's index. A
/// mask section is created only when a mask callback is supplied and the context does not restrict
/// transparency.
/// </summary>
internal sealed class ThumbnailMetadataWriter : XObjectKindProvider
{
    private readonly System.Drawing.Size size;
    private readonly System.Action<System.IO.Stream> writeImageData;
    private readonly ImageSizeSection maskSection;

    internal ThumbnailMetadataWriter(System.Drawing.Size size, System.Action<System.IO.Stream> writeImageData, System.Action<System.IO.Stream> writeMaskData, RenderContext2 context) : base(context)
    {
        this.size = size;
        this.writeImageData = writeImageData;
        bool maskAllowed = !context.IsTransparencyRestricted();
        // The non-short-circuit & evaluates both operands, but for booleans the result is the same
        // as with &&.
        if (writeMaskData != null & maskAllowed)
        {
            maskSection = new ImageSizeSection(size, writeMaskData, context);
        }
    }

    public override void Write(IndexWriter writer)
    {
        // The image data must be fully written into the stream before base.Write serialises the
        // object.
        writeImageData.Invoke(GetStream());
        base.Write(writer);
        if (maskSection != null)
        {
            maskSection.Write(writer);
        }
    }

    internal override StreamFilter2 CreateFilter()
    {
        return new CompressedStreamHandler();
    }

    internal override void SerializeHeader(IndexWriter writer)
    {
        writer.WriteEntry(StringDecoder.DecodeString(312833292), StringDecoder.DecodeString(312835671));
        writer.WriteEntry(StringDecoder.DecodeString(312833024), StringDecoder.DecodeString(312803478));
        writer.WriteEntry(StringDecoder.DecodeString(312803499), size.Width);
        writer.WriteEntry(StringDecoder.DecodeString(312803516), size.Height);
        writer.WriteEntry(StringDecoder.DecodeString(312803394), string.Format(StringDecoder.DecodeString(312833094), (object)ModeDescriptor.GetModeZero().GetLabel()));
        writer.WriteEntry(StringDecoder.DecodeString(312835970), 8);
        if (maskSection != null)
        {
            // The header refers to the mask by its index; Write emits the mask section after this
            // object.
            writer.WriteEntry(StringDecoder.DecodeString(312803443), maskSection.DescribeIndex());
        }
    }
}
