/*
 * Holds an identifier plus parallel arrays of start and end positions, and reads or writes them in
 * a fixed binary layout: a 16-bit id, a 16-bit count, a 16-bit zero field, then one pair of 32-bit
 * ints per entry.
 */
using System.IO;

#nullable disable
namespace ZenbeMex
{
  internal sealed class SmartTagRecord
  {
    internal int Id;
    internal readonly int[] Starts;
    internal readonly int[] Ends;

    internal SmartTagRecord(int id, int count)
    {
      this.Id = id;
      this.Starts = new int[count];
      this.Ends = new int[count];
    }

    internal SmartTagRecord(BinaryReader reader)
    {
      this.Id = (int) reader.ReadUInt16();
      int length = (int) reader.ReadUInt16();
      this.Starts = new int[length];
      this.Ends = new int[length];
      // Skips the field that Write emits as zero, which keeps the following reads aligned with the
      // layout.
      reader.ReadUInt16();
      for (int index = 0; index < length; ++index)
      {
        this.Starts[index] = reader.ReadInt32();
        this.Ends[index] = reader.ReadInt32();
      }
    }

    internal void Write(BinaryWriter writer)
    {
      writer.Write((ushort) this.Id);
      writer.Write((ushort) this.Starts.Length);
      writer.Write((ushort) 0);
      for (int index = 0; index < this.Starts.Length; ++index)
      {
        writer.Write(this.Starts[index]);
        writer.Write(this.Ends[index]);
      }
    }
  }
}
