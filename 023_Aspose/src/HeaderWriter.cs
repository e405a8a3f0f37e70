/*
 * Writes an owner record as d() in four bytes, then njs(), then njt() passed to
 * RecordSerializer.d, always in that order.
 */
using System.IO;

internal sealed class HeaderWriter : RecordWriterBase2
{
   public HeaderWriter()
   {
   }

   internal override void mUYiFd(Record3 record, BinaryWriter writer)
   {
      OwnerKind owner = (OwnerKind)record;
      writer.Write((uint)owner.d());
      writer.Write(owner.njs());
      RecordSerializer.d(owner.njt(), writer);
   }
}
