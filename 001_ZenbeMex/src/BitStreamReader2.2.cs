/*
 * Wraps a BitReader2 over a MemoryStream and reads a signed value coded in unary: 1 bits are
 * counted up to a 0 bit, then a nonzero count reads one more bit that makes it negative. Example:
 * bits 1,1,0,1 give -2.
 */
using System;

internal sealed class BitStreamReader2 : System.IDisposable
{
   private readonly BitReader2 reader;
   private bool disposed;

   internal BitStreamReader2(System.IO.MemoryStream stream)
   {
      reader = new BitReader2(stream, false);
   }

   public void Dispose()
   {
      if (!disposed)
      {
         reader.Dispose();
         disposed = true;
      }
   }

   internal short ReadSignedShort()
   {
      short result = 0;

      while (reader.ReadBit())
         ++result;

      if ((result > 0) && reader.ReadBit())
         result *= -1;

      return result;
   }
}
