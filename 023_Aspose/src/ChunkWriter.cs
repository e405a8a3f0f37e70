/*
 * Writes a record by calling BinaryRecord.d first and then appending its sH d() value; it always
 * returns true.
 */
using System.IO;

internal sealed class ChunkWriter : BinaryRecord
{
   public ChunkWriter()
   {
   }

   internal override bool gU4iFd(Record2 record, BinaryWriter writer)
   {
      BinaryRecord.d(record, writer);
      sH entry = (sH)record;
      writer.Write(entry.d());
      return true;
   }
}
