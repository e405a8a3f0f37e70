using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

/// <summary>
/// Despite the writer interface and the method names, these methods read style fields from the
/// stream held by the context.
/// </summary>
internal sealed class CmxParagraphStyleSerializer : IRecordWriter<CmxParagraphStyle>
{
    /// <summary>
    /// Deserializes the specified bit reader.
    /// </summary>
    /// <param name="bitReader">The bit reader.</param>
    /// <param name="style">The style.</param>
    /// <exception cref="System.NotSupportedException"></exception>
    public void Write(NestedStreamContext bitReader, CmxParagraphStyle style)
    {
        // Style data without a header or tag is not handled.
        throw new System.NotSupportedException();
    }
    /// <summary>
    /// Deserializes the specified bit reader.
    /// </summary>
    /// <param name="reader">The bit reader.</param>
    /// <param name="style">The affect style.</param>
    /// <param name="special">The special Code.</param>
    /// <param name="targetPosition">Target position of stream.</param>
    public void WriteWithHeader(NestedStreamContext reader, CmxParagraphStyle style, byte special, int targetPosition)
    {
        // Code 4 reads one alignment byte. Code 5 reads four unsigned 32-bit spacing values in a
        // fixed order. Any other code reads nothing.
        switch (special)
        {
            case 0x04:
                var alignment = reader.GetActiveWriter().ReadByte();
                style.HorizontalAlignment = (ParagraphHorizontalAlignment)alignment;
                break;
            case 0x05:
                // Values are stored in ten-thousandths, so 12500 becomes 1.25. The float cast
                // comes before the division, so fractions are kept.
                style.CharacterSpacing = (float)reader.GetActiveWriter().ReadUInt32() / 10000;
                style.LanguageSpacing = (float)reader.GetActiveWriter().ReadUInt32() / 10000;
                style.WordSpacing = (float)reader.GetActiveWriter().ReadUInt32() / 10000;
                style.LineSpacing = (float)reader.GetActiveWriter().ReadUInt32() / 10000;
                break;
        }
    }
    /// <summary>
    /// Deserializes the specified bit reader.
    /// </summary>
    /// <param name="reader">The bit reader.</param>
    /// <param name="style">The affect style.</param>
    /// <param name="tProp">The tag property data.</param>
    public void WriteWithTag(NestedStreamContext reader, CmxParagraphStyle style, ushort tProp)
    {
        // Tagged data only attaches the style to the buffer; nothing is read from the stream.
        reader.GetBuffer().SetParagraphStyle(style);
    }
}
