/// <summary>
/// Parses a block from a bit reader: a depth of bitsPerValue bits, a 16-bit count (0 to 65535),
/// then that many values of bitsPerValue bits each. With 4-bit values and count 3 the block takes 4
/// + 16 + 12 = 32 bits. ToDisplayString lists every value followed by a separator and formats the
/// list with type and depth.
/// </summary>
internal sealed class PackedValueBlock : Box2
{
      public uint depth;

      public uint valueCount;

      public uint[] values;

      public PackedValueBlock(BitReader4 reader, int bitsPerValue)
            : base(reader)
      {
            this.depth = (uint)reader.ReadBits(bitsPerValue);
            this.valueCount = (uint)reader.ReadBits(16);
            this.values = new uint[(int)this.valueCount];
            for (int i = 0; (long)i < (long)this.valueCount; i++)
            {
                  this.values[i] = (uint)reader.ReadBits(bitsPerValue);
            }
      }

      public string ToDisplayString()
      {
            string text = string.Empty;
            foreach (uint value in this.values)
            {
                  text = text + value.ToString() + StringTable.GetString(1522931482);
            }
            string format = StringTable.GetString(1523032669);
            return string.Format(format, this.type, this.depth, text);
      }
}
