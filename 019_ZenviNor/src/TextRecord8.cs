/// <summary>
/// A string-valued segment that writes a fixed tag, its text's byte count in a named encoding, and
/// the encoded text. Its record count is the base size plus 4 plus that byte count.
/// </summary>
[StringValue]
internal sealed class TextRecord8 : ContainerSegment {
    private string text;
    public override int GetPayloadSize() {
        return 1634494835;
    }
    /// <summary>
    /// Null text counts as zero bytes.
    /// </summary>
    public int EncodedByteCount() {
        int count = 0;
        if (Text() != null) {
            count = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923321587)).GetByteCount(Text());
        }
        return count;
    }
    public string Text() {
        return text;
    }
    public void SetText(string value) {
        text = value;
    }
    public override int GetRecordCount() {
        int size = GetSize() + 4;
        return size + EncodedByteCount();
    }
    protected override void WriteContent(ZenviNor.StreamContainer stream) {
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(1634494835));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(EncodedByteCount()));
        stream.Write(PsdStreamHelper.EncodeText(Text()));
    }
}
