/*
 * Writes a data header's value, then its block, which a block encoder puts onto the same writer.
 */
using System.IO;

#nullable disable
internal sealed class DataBlockWriter : RecordWriterBase
{
  public DataBlockWriter()
  {
  }

  internal override void Write(Record3 d, BinaryWriter v)
  {
    DataHeader header = (DataHeader) d;
    v.Write(header.GetValue());
    new BlockEncoder().Write(header.GetBlock(), v);
  }
}
