/*
 * Writes a polygon mesh vertex: the base common fields, then a code 100 marker, then the vertex
 * data through WriteVertex with that same string.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;

internal sealed class PolygonMeshEntityWriter : CadEntityWriterBase
{
    protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
    {
        base.WriteCommonFields(entity, writer);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923318649));
        WriteVertex((CadPolygonMeshVertex)entity, writer, ResourceStrings2.GetString(-923318649));
    }
}
