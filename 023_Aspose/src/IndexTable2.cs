/*
 * Reads packed small signed values for an inclusive index range from a stored offset and answers
 * lookups by index. iWiFd must run first; until then both bounds are zero and the list is empty.
 */
using System;
using System.Collections.Generic;

internal sealed class IndexTable2 : IndexReader
{
   private int minIndex;
   private int maxIndex;
   private List<sbyte> values = new List<sbyte>();

   internal IndexTable2(long offset) : base(offset)
	{
	}

	public int MinIndex()
	{
      return this.minIndex;
   }

   public int MaxIndex()
	{
      return this.maxIndex;
   }

   public sbyte ValueAt(int index)
	{
      // An index outside the range and an unfilled table both read as 0 rather than throwing.
      if (index < this.minIndex || index > this.maxIndex)
      {
         return 0;
      }
      if (this.values.Count == 0)
      {
         return 0;
      }
      return this.values[index - this.MinIndex()];
   }

   internal override void iWiFd(DataReader reader)
   {
      reader.d((long)this.fmj);
      ushort first = reader.ihl();
      ushort second = reader.ihl();
      int num = reader.ihl();
      // A third word equal to 32768 leaves the table empty and the bounds unchanged.
      if (num == 32768)
      {
         return;
      }
      this.minIndex = (int)first;
      this.maxIndex = (int)second;
      if (this.maxIndex < this.minIndex)
      {
         throw new ProcessingException2(string.Format(ResourceCache.Lookup(596737635), this.minIndex, this.maxIndex));
      }
      if (num < 1 || num > 3)
      {
         throw new ProcessingException2(string.Format(ResourceCache.Lookup(596730280), num));
      }
      // A width code of 1, 2 or 3 gives 2, 4 or 8 bits per value, so one 16-bit word holds 8, 4 or
      // 2 values.
      int num2 = (int)Math.Pow(2.0, (double)num);
      int num3 = this.maxIndex - this.minIndex + 1;
      int num4 = 16 / num2;
      while (this.values.Count < num3)
      {
         ushort bits = reader.ihl();
         // Whole words are unpacked completely, and the last word gives only what remains. For
         // example, range 3..7 at 4 bits needs 5 values: 4 come from the first word and 1 from the
         // next.
         if (num3 > this.values.Count + num4)
         {
            for (int i = 0; i < num4; i++)
            {
               int startBit = i * num2;
               this.values.Add(BitMath2.ExtractBits(bits, startBit, num2));
            }
         }
         else
         {
            int num5 = num3 - this.values.Count;
            for (int j = 0; j < num5; j++)
            {
               int startBit2 = j * num2;
               this.values.Add(BitMath2.ExtractBits(bits, startBit2, num2));
            }
         }
      }
   }
}
