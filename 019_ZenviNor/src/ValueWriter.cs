/*
 * Writes the record's short value to the stream with a BinaryWriter and reports success.
 */
using System.IO;

internal sealed class ValueWriter : EntityWriter4
{
  internal override bool WriteContent(ShapeRecord5 record, Stream stream)
  {
    ShortValueHolder3 holder = (ShortValueHolder3)record;
    new BinaryWriter(stream).Write(holder.GetShortValue());
    return true;
  }
}
