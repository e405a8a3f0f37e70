/*
 * Read wraps the incoming flags in a StyleFlags, replaces them with it, reads nothing from the
 * stream and returns true.
 */
using System.IO;

internal sealed class FplCodec : HeaderCodec
{
  public override bool Read(ref CadEntityFlags a, BinaryReader b, DecoderTables3 c)
  {
    StyleFlags flags = new StyleFlags(a);
    a = (CadEntityFlags) flags;
    return true;
  }

  public override void Write(CadEntityFlags a, BinaryWriter b, ResourceHolder7 c)
  {
  }
}
