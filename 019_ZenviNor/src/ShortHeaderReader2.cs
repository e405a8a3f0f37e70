using System.IO;

internal sealed class ShortHeaderReader2 : RecordReaderBase
{
    /// <summary> Loads object data from the stream. </summary>
    /// <param name="value">Target object</param>
    /// <param name="source">Stream containing data</param>
    /// <returns>True if object is loaded successfully, otherwise false.</returns>
    internal override bool ReadFrom(ref ShapeRecord5 value, Stream source)
    {
        ColorTableRecord record = new ColorTableRecord(value);
        // The reader is not disposed, so the source stream stays open for the caller.
        BinaryReader binaryReader = new BinaryReader(source);
        // The 16-bit value read here is also used as the element count for the brush array that
        // follows.
        record.SetVersion(binaryReader.ReadInt16());
        record.SetRecords(RecordArrayReader.ReadBrushArray((uint)(ushort)record.GetVersion(), binaryReader));
        value = record;
        return true;
    }
}
