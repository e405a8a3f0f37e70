using System.IO;

/// <summary>
/// Reads a clip rectangle record.
/// </summary>
internal sealed class CustomSectionLoader : StreamHeaderCodec
{
    /// <summary>
    /// Reads the record body.
    /// </summary>
    /// <param name="a">The header<see cref="PacketHeader3"/>.</param>
    /// <param name="b">The stream<see cref="Stream"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    internal override bool ReadInto(ref PacketHeader3 a, System.IO.Stream b)
    {
        // The header is wrapped into a clip record, and the record is handed back through the ref
        // parameter.
        EmfPlusClipRectRecord c = new EmfPlusClipRectRecord(a);
        System.IO.BinaryReader g = new System.IO.BinaryReader(b);
        c.SetRegion((FloatRect3)new Vector3Reader().ReadPayload(g));
        a = c;
        return true;
    }
}
