/// <summary>
/// Reads two 16-bit signed integers from the stream into a ShortPair2 built from the incoming
/// record, swaps it into the caller's reference and reports success.
/// </summary>
internal sealed class DimensionsReader : RecordReaderBase
{
    internal override bool
    ReadFrom
    (ref ShapeRecord5 options, System.IO.Stream data)
    {
        ShortPair2 pair = new ShortPair2(options);
        System.IO.BinaryReader reader = new System.IO.BinaryReader(data);
        pair.SetFirst(reader.ReadInt16());
        pair.SetSecond(reader.ReadInt16());
        options = pair;
        return true;
    }
}
