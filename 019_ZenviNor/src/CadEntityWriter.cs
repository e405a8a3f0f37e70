/*
 * Writes an entity's common fields by deferring entirely to the base writer, adding nothing of its
 * own.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadEntityWriter : EntityWriterBase2
{
  protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
  {
    base.WriteCommonFields(entity, writer);
  }
}
