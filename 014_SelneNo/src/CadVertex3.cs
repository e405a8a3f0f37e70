/*
 * Vertex entity that registers ten properties under one shared StringTable key, copies them
 * between vertices and writes them to DXF. The constructor fixes the registration order and
 * attaches the fill through beof with the same key. WriteEntityData reuses that key for its cmfj
 * record and for WriteProperties.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[LabelAttribute]
internal sealed class CadVertex3 : CadVertex
{
	public CadVertex3()
	{
		SetEntityType(CadConsts.CadEntityTypeName.VERTEX);
		AddEntity(StringTable.GetString(1522676786), apxx);
		AddEntity(StringTable.GetString(1522676786), apxr);
		AddEntity(StringTable.GetString(1522676786), apxp);
		AddEntity(StringTable.GetString(1522676786), apxs);
		AddEntity(StringTable.GetString(1522676786), apxq);
		AddEntity(StringTable.GetString(1522676786), apxt);
		AddEntity(StringTable.GetString(1522676786), apxu);
		AddEntity(StringTable.GetString(1522676786), apxv);
		AddEntity(StringTable.GetString(1522676786), apxw);
		AddEntity(StringTable.GetString(1522676786), apxy);
		GetFill().beof(StringTable.GetString(1522676786), this);
	}

	internal override void CopyFrom(CadDocumentBase source)
	{
		// Base state is always copied; Position and the ten properties are copied only when the
		// source is also a CadVertex3, so other source types leave them unchanged.
		base.CopyFrom(source);
		CadVertex3 vertex = source as CadVertex3;
		if (vertex != null)
		{
			Position = vertex.Position;
			apxp = vertex.apxp;
			apxq = vertex.apxq;
			apxr = vertex.apxr;
			apxs = vertex.apxs;
			apxt = vertex.apxt;
			apxu = vertex.apxu;
			apxv = vertex.apxv;
			apxw = vertex.apxw;
			apxx = vertex.apxx;
			apxy = vertex.apxy;
		}
	}

	internal override void WriteEntityData(CadDxfWriter writer, StreamContainer stream)
	{
		base.WriteEntityData(writer, stream);
		string text = StringTable.GetString(1522676786);
		writer.cmfj(stream, StringTable.GetString(1522881431), text, CadConsts.CadAcadVersion.NONE, 3, 1);
		WriteProperties(writer, stream, text);
		writer.WriteExtendedData(stream, GetHeader());
	}
}
