internal sealed class PropertyValueWriter
{
    private readonly string id;

    private Offset2D offset = Offset2D.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyValueWriter"/> class.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="offset">The offset.</param>
    internal PropertyValueWriter(string id, Offset2D offset)
    {
        this.id = id;
        this.offset = offset;
    }

    /// <summary>
    /// Offsets are truncated to integers before formatting.
    /// </summary>
    internal void WriteTo(PdfWriter writer)
    {
        string offset1 = TextConversion.FormatInteger((int)offset.GetX());
        string offset2 = TextConversion.FormatInteger((int)offset.GetY());
        writer.WriteRaw(ResourceStrings2.GetString(-922787704), id, offset1, offset2);
    }
}
