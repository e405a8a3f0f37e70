/// <summary>
/// A fixed-layout geometry record read from and written to binary data.
/// </summary>
internal sealed class ShapeGeometryRecord : ByteSerializer2
{
    /// <summary>
    /// Reads one unsigned 32-bit header followed by sixteen 16-bit values, 36 bytes in all, taken
    /// field by field in declaration order.
    /// </summary>
    internal ShapeGeometryRecord(EndianBinaryReader reader)
    {
        this.Header = reader.ReadUInt32();
        this.X1 = reader.ReadInt16();
        this.Y1 = reader.ReadInt16();
        this.Offset = reader.ReadInt16();
        this.Kind = reader.ReadUInt16();
        this.Width = reader.ReadInt16();
        this.Height = reader.ReadInt16();
        this.Thickness = reader.ReadInt16();
        this.Angle = reader.ReadInt16();
        this.ShiftX = reader.ReadInt16();
        this.ShiftY = reader.ReadInt16();
        this.PivotX = reader.ReadInt16();
        this.PivotY = reader.ReadInt16();
        this.ScaleX = reader.ReadInt16();
        this.ScaleY = reader.ReadInt16();
        this.Skew = reader.ReadInt16();
        this.Tag = reader.ReadUInt16();
    }

    /// <summary>
    /// Writes the fields in exactly the order the constructor reads them, so a record written here
    /// reads back with the same layout. Changing either order breaks that pairing. Each 16-bit
    /// field is widened to int before the call.
    /// </summary>
    internal override void WriteTo(RecordWriter5 writer)
    {
        writer.WriteUInt32(Header);
        writer.WriteInt16((int)X1);
        writer.WriteInt16((int)Y1);
        writer.WriteInt16((int)Offset);
        writer.WriteInt16((int)Kind);
        writer.WriteInt16((int)Width);
        writer.WriteInt16((int)Height);
        writer.WriteInt16((int)Thickness);
        writer.WriteInt16((int)Angle);
        writer.WriteInt16((int)ShiftX);
        writer.WriteInt16((int)ShiftY);
        writer.WriteInt16((int)PivotX);
        writer.WriteInt16((int)PivotY);
        writer.WriteInt16((int)ScaleX);
        writer.WriteInt16((int)ScaleY);
        writer.WriteInt16((int)Skew);
        writer.WriteInt16((int)Tag);
    }

    /// <summary>
    /// Header is the only 32-bit field, and Kind and Tag are the only unsigned 16-bit ones.
    /// </summary>
    internal uint Header;
    internal short X1;
    internal short Y1;
    internal short Offset;
    internal ushort Kind;
    internal short Width;
    internal short Height;
    internal short Thickness;
    internal short Angle;
    internal short ShiftX;
    internal short ShiftY;
    internal short PivotX;
    internal short PivotY;
    internal short ScaleX;
    internal short ScaleY;
    internal short Skew;
    internal ushort Tag;
}
