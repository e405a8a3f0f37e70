/// <summary>
/// Gives different informartion about point: coordinates, id of point.
/// </summary>
internal sealed class PointRecord
{
    public ushort Index;
    public short X;
    public short Y;

    /// <summary>
    /// Index is written before X and Y, the same order Read expects, so the two must change
    /// together.
    /// </summary>
    public void Write(RecordWriter5 buffer)
    {
        buffer.dtek(this.Index);
        // Coordinates are widened to int for the writer call; Read takes them back as 16-bit
        // values.
        buffer.dtej((int)this.X);
        buffer.dtej((int)this.Y);
    }

    public static PointRecord Read(EndianBinaryReader stream)
    {
        return new PointRecord()
        {
            Index = stream.ReadUInt16(),
            X = stream.ReadInt16(),
            Y = stream.ReadInt16()
        };
    }
}
