/*
 * Writes a DrawRectsRecord to the stream: its flags first, then its children, as ShortVector4
 * elements when IsActive is true and as FloatRect3 entries otherwise.
 */
using System.IO;

internal sealed class ArrayStreamSerializer : ValueSerializer3
{
  internal override void Write2(PacketHeader3 header, Stream stream)
  {
    DrawRectsRecord record = (DrawRectsRecord) header;
    BinaryWriter output = new BinaryWriter(stream);
    output.Write(record.GetFlags());
    if (record.IsActive())
      ArrayWriters2.WriteElements((ShortVector4[]) record.GetChildren(), output);
    else
      ArrayWriters2.WriteEntries((FloatRect3[]) record.GetChildren(), output);
  }
}
