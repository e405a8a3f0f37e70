/*
 * Read wraps the incoming flags in a ByteKindProperty, replaces them with it, reads nothing and
 * returns true. Write emits nothing.
 */
using System.IO;

internal sealed class ZkoCodec : HeaderCodec
{
  public override bool Read(ref CadEntityFlags a, BinaryReader b, DecoderTables3 c)
  {
    ByteKindProperty property = new ByteKindProperty(a);
    a = (CadEntityFlags) property;
    return true;
  }

  public override void Write(CadEntityFlags a, BinaryWriter b, ResourceHolder7 c)
  {
  }
}
