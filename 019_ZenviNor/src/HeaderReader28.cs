/*
 * Wraps the record in a UintBox holding one uint read from the stream, and returns that box to the
 * caller through the ref parameter.
 */
using System.IO;

internal sealed class HeaderReader28 : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 a, Stream b)
    {
        UintBox box = new UintBox(a);
        BinaryReader binaryReader = new BinaryReader(b);
        box.SetUintValue(binaryReader.ReadUInt32());
        a = box;
        return true;
    }
}
