/*
 * Serializes a fixed-size segment: its length, a constant tag, two values from the inherited
 * source, then further source values narrowed to one ushort and four bytes.
 */
using System.Runtime.CompilerServices;

internal sealed class HeaderRecord8 : StreamSegmentBase
{
  [SpecialName]
  public override uint GetDataSize()
  {
    return 22;
  }

  public override void WriteData(BinaryDataWriter bw)
  {
    bw.Write(this.GetDataSize());
    bw.Write(1768449138);
    bw.Write(source.aoos());
    bw.Write(source.aooq());
    bw.Write((ushort) source.aoou());
    bw.Write((byte) source.aopl());
    bw.Write((byte) source.aoow());
    bw.Write((byte) source.aopn());
    bw.Write((byte) source.aopp());
  }
}
