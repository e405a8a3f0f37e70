/*
 * Reads fixed-count arrays of records from a binary stream. Each method allocates an array of the
 * requested length and fills it in order with a single element-reader instance, so elements are
 * consumed one after another and the stream ends up just past the last one.
 */
using System.IO;

internal static class ArrayReaders
{
   internal static CUZ[] ReadCustomEntries(uint count, BinaryReader reader)
   {
      // A count of zero gives an empty array and reads nothing from the stream.
      CUZ[] array = new CUZ[(int)count];
      HUq elementReader = new HUq();
      for (int i = 0; i < array.Length; i++)
      {
         array[i] = (CUZ)elementReader.ReadElement(reader);
      }
      return array;
   }

   internal static PairRecord[] ReadWideEntries(uint count, BinaryReader reader)
   {
      PairRecord[] array = new PairRecord[(int)count];
      PairRecordReader elementReader = new PairRecordReader();
      for (int i = 0; i < array.Length; i++)
      {
         array[i] = (PairRecord)elementReader.ReadElement(reader);
      }
      return array;
   }

   internal static DisplayMode[] ReadColors(uint count, BinaryReader reader)
	{
      DisplayMode[] array = new DisplayMode[(int)count];
      xUq elementReader = new xUq();
      for (int i = 0; i < array.Length; i++)
      {
         array[i] = (DisplayMode)elementReader.ReadElement(reader);
      }
      return array;
   }

   internal static DisplayMode[] ReadColorsByCount(int count, BinaryReader reader)
	{
      return ReadColors((uint)count, reader);
	}
}
