/// <summary>
/// Represents the header block of a preview record.
/// </summary>
internal sealed class PreviewHeader : DataBlockWriter
{
    /// <summary>
    /// The version word is read first and decides the layout: 20480 is the short form, 65536 the
    /// full form.
    /// </summary>
    internal uint headerVersion;
    internal ushort entryCount;
    internal ushort width;
    internal ushort height;
    internal ushort left;
    internal ushort top;
    internal ushort right;
    internal ushort bottom;
    internal ushort pixelWidth;
    internal ushort pixelHeight;
    internal ushort gridStep;
    internal ushort snapStep;
    internal ushort zoom;
    internal ushort originX;
    internal ushort originY;

    internal PreviewHeader(EndianBinaryReader reader)
    {
        this.headerVersion = reader.ReadUInt32();
        this.entryCount = reader.ReadUInt16();
        // In the short form, reading stops after the entry count and every later field stays zero.
        if (this.headerVersion == 20480u)
        {
            return;
        }

        // Any other version throws NotSupportedException after the version and count have already
        // been read from the reader.
        if (this.headerVersion != 65536u)
        {
            throw new System.NotSupportedException(ResourceStrings2.GetString(-923521852));
        }

        // The full form has thirteen 16-bit fields in this fixed order, and WriteBlock writes them
        // in the same order.
        this.width = reader.ReadUInt16();
        this.height = reader.ReadUInt16();
        this.left = reader.ReadUInt16();
        this.top = reader.ReadUInt16();
        this.right = reader.ReadUInt16();
        this.bottom = reader.ReadUInt16();
        this.pixelWidth = reader.ReadUInt16();
        this.pixelHeight = reader.ReadUInt16();
        this.gridStep = reader.ReadUInt16();
        this.snapStep = reader.ReadUInt16();
        this.zoom = reader.ReadUInt16();
        this.originX = reader.ReadUInt16();
        this.originY = reader.ReadUInt16();
    }

    /// <summary>
    /// Writes the layout the constructor reads. Here only 20480 selects the short form, and any
    /// other version writes all thirteen fields.
    /// </summary>
    internal override void WriteBlock(BinaryPayloadWriter3 writer)
    {
        writer.WriteUInt32(this.headerVersion);
        writer.WriteInt16(this.entryCount);
        // This check must match the constructor's short-form check, or the written block gains or
        // loses fields compared with what a reader expects.
        if (this.headerVersion == 20480u)
        {
            return;
        }

        writer.WriteInt16(this.width);
        writer.WriteInt16(this.height);
        writer.WriteInt16(this.left);
        writer.WriteInt16(this.top);
        writer.WriteInt16(this.right);
        writer.WriteInt16(this.bottom);
        writer.WriteInt16(this.pixelWidth);
        writer.WriteInt16(this.pixelHeight);
        writer.WriteInt16(this.gridStep);
        writer.WriteInt16(this.snapStep);
        writer.WriteInt16(this.zoom);
        writer.WriteInt16(this.originX);
        writer.WriteInt16(this.originY);
    }
}
