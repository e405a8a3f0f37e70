/// <summary>
/// Reads four little-endian Int16 values into a RectangleReader record through d, v, c and t in
/// that order, then replaces state with it.
/// </summary>
internal sealed class RectangleReader : HeaderReaderBase
{
    public RectangleReader() { }

    internal override bool TryRead(ref StateBase state, System.IO.Stream stream)
    {
        RectangleRecord rectangle = new RectangleRecord(state);

        // The reader is not disposed, so the caller's stream stays open.
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        rectangle.d(reader.ReadInt16());
        rectangle.v(reader.ReadInt16());
        rectangle.c(reader.ReadInt16());
        rectangle.t(reader.ReadInt16());
        state = rectangle;
        return true;
    }
}
