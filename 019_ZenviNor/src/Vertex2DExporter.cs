/*
 * Writes a 2D vertex entity. It writes the base common fields, then group 100 with a resource
 * string, then the vertex data tagged with that same string. The entity must be a Cad2DVertex.
 */
#pragma warning disable

using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;

internal sealed class Vertex2DExporter : CadEntityWriterBase
{
  protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
  {
    base.WriteCommonFields(entity, writer);
    writer.WriteAttribute(100, ResourceStrings2.GetString(-923319666));
    this.WriteVertex((Cad2DVertex) entity, writer, ResourceStrings2.GetString(-923319666));
  }
}
