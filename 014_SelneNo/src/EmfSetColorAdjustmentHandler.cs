/*
 * On read, replaces the caller's generic record with a color-adjustment record filled by
 * EmfColorAdjustmentSerializer. On write, passes that record's adjustment back to the same
 * serializer.
 */
using System.IO;

using SelneNo.FileFormats.Emf.Emf.Records;

#nullable disable
internal sealed class EmfSetColorAdjustmentHandler : EmfRecordHandler2
{
  public EmfSetColorAdjustmentHandler()
  {
  }

  public override bool ReadRecordContent(
    ref EmfRecord record,
    BinaryReader reader,
    EmfPlusObjectState state)
  {
    EmfSetColorAdjustment colorAdjustment = new EmfSetColorAdjustment(record);
    colorAdjustment.ColorAdjustment = EmfColorAdjustmentSerializer.Read(reader);
    // The ref parameter is how the caller receives the typed record.
    record = colorAdjustment;
    return true;
  }

  public override void WriteRecordContent(
    EmfRecord record,
    BinaryWriter output,
    RecordWriteContext context)
  {
    EmfSetColorAdjustment colorAdjustment = record as EmfSetColorAdjustment;
    EmfColorAdjustmentSerializer.Write(output, colorAdjustment.ColorAdjustment);
  }
}
