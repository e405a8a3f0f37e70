/*
 * Reads eight consecutive little-endian 16-bit signed values from the stream into a
 * ParameterBlock2 built from the incoming record, replaces the caller's record with it and returns
 * true; a stream that is too short throws EndOfStreamException.
 */
using System.IO;

internal sealed class AdmyHeaderReader : RecordReaderBase
{
  internal override bool ReadFrom(
    ref ShapeRecord5 record,
    Stream stream)
  {
    ParameterBlock2 block = new ParameterBlock2(record);
    BinaryReader binaryReader = new BinaryReader(stream);
    block.SetValue1(binaryReader.ReadInt16());
    block.SetValue2(binaryReader.ReadInt16());
    block.SetValue3(binaryReader.ReadInt16());
    block.SetValue4(binaryReader.ReadInt16());
    block.SetValue5(binaryReader.ReadInt16());
    block.SetValue6(binaryReader.ReadInt16());
    block.SetValue7(binaryReader.ReadInt16());
    block.SetValue8(binaryReader.ReadInt16());
    record = block;
    return true;
  }
}
