/*
 * Reads binary data like BinaryReader, except that when the big-endian flag is set each numeric
 * override reads the raw bytes, reverses them and converts them with BitConverter instead of
 * calling the base reader. The flag is fixed at construction. Only the two constructors taking
 * isBigEndian set it; the others leave it false, so those readers behave exactly like
 * BinaryReader. Strings and single bytes are not overridden.
 */
using System;
using System.IO;
using System.Text;

namespace ZenbeMex
{
  internal sealed class BigEndianBinaryReader : BinaryReader
  {
    /// <summary>
    /// Chooses between the reversing path and the base path in every numeric read; nothing changes
    /// it after construction.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool bigEndian;

        public BigEndianBinaryReader(Stream input) : base(input) { }

        public BigEndianBinaryReader(Stream input, Encoding encoding) : base(input, encoding) { }

    public BigEndianBinaryReader(Stream input, Encoding encoding, bool isBigEndian) : base(input, encoding) => this.bigEndian = isBigEndian;

    /// <summary>
    /// Text encoding follows the flag: BigEndianUnicode when big-endian, UTF8 otherwise.
    /// </summary>
    public BigEndianBinaryReader(Stream input, bool isBigEndian) : base(input, isBigEndian ? Encoding.BigEndianUnicode : Encoding.UTF8) => this.bigEndian = isBigEndian;

        public override decimal ReadDecimal()
    {
      if (!this.bigEndian)
        return base.ReadDecimal();
      byte[] bytes = this.ReadBytes(16);
      Array.Reverse((Array) bytes);
      // All 16 bytes were reversed, so the words also come out in reverse order: the stream's last
      // four bytes become the first array element, and its first four bytes become the last one,
      // which the Decimal constructor treats as the flags word.
      return new Decimal(new int[4]
      {
        BitConverter.ToInt32(bytes, 0),
        BitConverter.ToInt32(bytes, 4),
        BitConverter.ToInt32(bytes, 8),
        BitConverter.ToInt32(bytes, 12)
      });
    }

        public override double ReadDouble()
    {
      if (!this.bigEndian)
        return base.ReadDouble();
      byte[] bytes = this.ReadBytes(8);
      Array.Reverse((Array) bytes);
      return BitConverter.ToDouble(bytes, 0);
    }

        public override short ReadInt16()
    {
      if (!this.bigEndian)
        return base.ReadInt16();
      // Example: stream bytes 0x01 0x02 are reversed to 0x02 0x01, which BitConverter on a
      // little-endian machine reads as 0x0102, that is 258.
      byte[] bytes = this.ReadBytes(2);
      Array.Reverse((Array) bytes);
      return BitConverter.ToInt16(bytes, 0);
    }

        public override int ReadInt32()
    {
      if (!this.bigEndian)
        return base.ReadInt32();
      byte[] bytes = this.ReadBytes(4);
      Array.Reverse((Array) bytes);
      return BitConverter.ToInt32(bytes, 0);
    }

        public override long ReadInt64()
    {
      if (!this.bigEndian)
        return base.ReadInt64();
      byte[] bytes = this.ReadBytes(8);
      Array.Reverse((Array) bytes);
      return BitConverter.ToInt64(bytes, 0);
    }

        public override float ReadSingle()
    {
      if (!this.bigEndian)
        return base.ReadSingle();
      byte[] bytes = this.ReadBytes(4);
      Array.Reverse((Array) bytes);
      return BitConverter.ToSingle(bytes, 0);
    }

        public override ushort ReadUInt16()
    {
      if (!this.bigEndian)
        return base.ReadUInt16();
      byte[] bytes = this.ReadBytes(2);
      Array.Reverse((Array) bytes);
      return BitConverter.ToUInt16(bytes, 0);
    }

        public override uint ReadUInt32()
    {
      if (!this.bigEndian)
        return base.ReadUInt32();
      byte[] bytes = this.ReadBytes(4);
      Array.Reverse((Array) bytes);
      return BitConverter.ToUInt32(bytes, 0);
    }

        public override ulong ReadUInt64()
    {
      if (!this.bigEndian)
        return base.ReadUInt64();
      byte[] bytes = this.ReadBytes(8);
      Array.Reverse((Array) bytes);
      return BitConverter.ToUInt64(bytes, 0);
    }
  }
}
