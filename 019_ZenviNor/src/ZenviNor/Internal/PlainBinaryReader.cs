/*
 * A BinaryReader whose integer, byte and byte-array overrides only call the base versions, so
 * reads behave exactly as BinaryReader's do.
 */
using System.IO;

namespace ZenviNor.Internal
{
  internal sealed class PlainBinaryReader : BinaryReader
  {
    internal PlainBinaryReader(Stream input)
      : base(input)
    {
    }

    public override int ReadInt32() => base.ReadInt32();

    public override short ReadInt16() => base.ReadInt16();

    public override byte ReadByte() => base.ReadByte();

    public override byte[] ReadBytes(int count) => base.ReadBytes(count);
  }
}
