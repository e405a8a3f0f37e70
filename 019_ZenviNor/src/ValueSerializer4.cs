/*
 * Stores only a BitStream3's cursor, as one 32-bit integer. Read wraps the incoming value in a new
 * BitStream3, sets the cursor and replaces the caller's value; Write expects a BitStream3.
 */
using System.IO;

internal sealed class ValueSerializer4 : HeaderCodec
{
  public override bool Read(ref CadEntityFlags value, BinaryReader reader, DecoderTables3 tables)
  {
    BitStream3 stream = new BitStream3(value);
    stream.SetCursor(reader.ReadInt32());
    value = stream;
    return true;
  }

  public override void Write(CadEntityFlags value, BinaryWriter writer, ResourceHolder7 resources)
  {
    BitStream3 stream = value as BitStream3;
    writer.Write(stream.GetCursor());
  }
}
