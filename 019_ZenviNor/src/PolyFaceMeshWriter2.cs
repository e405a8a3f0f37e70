/*
 * Writes a polyface-mesh vertex entity: the common entity fields first, then a group-code 100
 * subclass marker, then the vertex data under that same marker string.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;

internal sealed class PolyFaceMeshWriter2 : CadEntityWriterBase
{
    protected override void WriteCommonFields(CadEntityBase cadEntity, CadFileWriter writer)
    {
        base.WriteCommonFields(cadEntity, writer);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923318498));
        WriteVertex((CadVertexPolyFaceMesh)cadEntity, writer, ResourceStrings2.GetString(-923318498));
    }
}
