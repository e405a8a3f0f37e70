using System.IO;

/// <summary>
/// Reads a record holding two single values.
/// </summary>
internal sealed class ScaleOffsetLoader : StreamHeaderCodec
{
    /// <summary>
    /// Reads the record body.
    /// </summary>
    /// <param name="a">The header<see cref="PacketHeader3"/>.</param>
    /// <param name="b">The stream<see cref="Stream"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    internal override bool ReadInto(ref PacketHeader3 a, System.IO.Stream b)
    {
        // The new record is built from the header passed in, and the ref parameter is then
        // replaced so the caller gets back the typed record.
        FloatPoint2 c = new FloatPoint2(a);
        System.IO.BinaryReader g = new System.IO.BinaryReader(b);
        c.SetX(g.ReadSingle());
        c.SetY(g.ReadSingle());
        a = c;
        return true;
    }
}
