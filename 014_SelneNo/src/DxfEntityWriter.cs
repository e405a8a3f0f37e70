/*
 * Writes an entity's DXF body in a fixed order: the base class body first, then a subclass marker,
 * then the entity data, and finally the extended data from GetMetadata.
 */
using SelneNo;

[Label]
internal sealed class DxfEntityWriter : CadVertex2, CadSplineFitPoint, IShapeStyle, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
	public DxfEntityWriter()
	{
	}

	internal override void WriteBody(CadDxfWriter writer, StreamContainer stream)
	{
		base.WriteBody(writer, stream);
		writer.WriteSubclassMarker(stream, StringTable.GetString(1522881431), StringTable.GetString(1522676858), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
		WriteEntityData(writer, stream);
		writer.WriteExtendedData(stream, GetMetadata());
	}
}
