/*
 * Writes a brush record: d() cut to its low 16 bits but stored as four bytes, then koc() through
 * HUF, then kod() as four bytes.
 */
using System.IO;

internal sealed class EntryWriter : PixelWriterBase
{
   public EntryWriter()
   {
   }

   internal override void xUgiFd(BinaryWriter writer, Record4 record)
   {
      BrushRecord brush = (BrushRecord)record;
      writer.Write((uint)(ushort)brush.d());
      new HUF().LUFiFd(writer, brush.koc());
      writer.Write((uint)brush.kod());
   }
}
