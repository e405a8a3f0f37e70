using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polygon;

/// <summary>
/// Dxf face vertex writer
/// </summary>
internal sealed class EntityFaceWriter : CadEntityWriterBase
{
	/// <summary>
	/// Writes vertex data to a stream.
	/// </summary>
	/// <param name="entity">The cad object.</param>
	/// <param name="writer">The DXF map.</param>
	protected override void WriteCommonFields(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadFileWriter writer)
	{
		base.WriteCommonFields(entity, writer);
		// The same resource string serves as both the subclass marker and the vertex tag, so one
		// value drives both.
		writer.WriteAttribute(100, ResourceStrings2.GetString(-923319199));
		WriteVertex((ZenviNor.FileFormats.Cad.CadObjects.Vertices.CadFaceRecord)entity, writer, ResourceStrings2.GetString(-923319199));
	}
}
