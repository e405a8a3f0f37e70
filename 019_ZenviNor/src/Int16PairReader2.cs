#pragma warning disable 1591

using System.IO;

/// <summary>
/// Reads a pair of 16-bit values from a stream.
/// </summary>
internal sealed class Int16PairReader2 : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 value, Stream stream)
    {
        // The existing record is wrapped and then replaced through the ref parameter.
        ShortPair3 pair = new ShortPair3(value);
        BinaryReader reader = new BinaryReader(stream);
        // Two signed 16-bit values, first then second, little-endian as BinaryReader reads them.
        pair.SetFirst(reader.ReadInt16());
        pair.SetSecond(reader.ReadInt16());
        value = pair;
        return true;
    }
}
