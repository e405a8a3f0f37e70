/*
 * Region entity in the CAD model: the constructor marks it as REGION, starts with an empty
 * boundary list and creates its cmms attribute entry through the attribute factory. GetLayer and
 * SetLayer expose that entry, and visitors are dispatched to VisitEntity58.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[LabelAttribute]
internal sealed partial class CadRegion : CadSectionBase
{
	internal List<Point3D> boundaries;

public CadRegion()
	{
		boundaries = new List<Point3D>();
		SetEntityType(CadConsts.CadEntityTypeName.REGION);
		cmms = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad070, this, StringTable.GetString(1522676550));
	}

public CadShortEntry GetLayer()
	{
		return cmms;
	}

public void SetLayer(CadShortEntry value)
	{
		cmms = value;
	}

internal override void AcceptPrimary(CadEntityVisitor visitor)
	{
		visitor.VisitEntity58(this);
	}

internal override void WriteEntityData(CadDxfWriter writer, StreamContainer stream)
	{
		// DXF output order matters: the common entity data comes first, then the cmfj record, the
		// cmms entry and the child entities, with extended data last.
		WriteEntity(writer, stream, string.Empty, false);
		writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522676550), CadConsts.CadAcadVersion.NONE, 3, 1);
		writer.WriteValue(stream, GetLayer());
		ExportEntities(writer, stream);
		writer.WriteExtendedData(stream, GetHeader());
	}
}
