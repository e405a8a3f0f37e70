/*
 * Defines a dimension entity with two 3D points, one on attribute codes 13/23/33 and one on
 * 14/24/34, and writes them through the DXF writer. The constructor sets the entity type and
 * extension mode, creates both points and registers each with the entity under the same string
 * key. WriteEntityData then writes the inherited data, a subclass marker, the primary point's X, Y
 * and Z, the secondary point's X, Y and Z, and last the extended data.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class DimensionEntity3 : CadDimensionEntity3
{
	private CadPoint primaryAttributes;
	private CadPoint secondaryAttributes;
	
	public DimensionEntity3()
	{
		SetEntityType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.DIMENSION);
		SetExtensionData(CadEntityMode.Dimension);
		SetPrimaryAttributes(new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad013, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad023, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad033));
		SetSecondaryAttributes(new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad014, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad024, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad034));
		// Registration reads the fields, so both Set calls must come first.
		primaryAttributes.SaveTo(StringTable.GetString(1522677211), this);
		secondaryAttributes.SaveTo(StringTable.GetString(1522677211), this);
	}
	
	public CadPoint GetPrimaryAttributes()
	{
		return primaryAttributes;
	}
	
	public void SetPrimaryAttributes(CadPoint value)
	{
		primaryAttributes = value;
	}
	
	public CadPoint GetSecondaryAttributes()
	{
		return secondaryAttributes;
	}
	
	public void SetSecondaryAttributes(CadPoint value)
	{
		secondaryAttributes = value;
	}
	
	[System.Runtime.CompilerServices.SpecialName]
	public override EntityKind GetRule()
	{
		return EntityKind.Dimension;
	}
	
	internal override void WriteEntityData(CadDxfWriter binDxfWriter, SelneNo.StreamContainer outStream)
	{
		WriteEntityData4(binDxfWriter, outStream);
		binDxfWriter.WriteSubclass(outStream, StringTable.GetString(1522881431), StringTable.GetString(1522677211), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
		// The coordinates come from the points held at write time, so a point swapped in through a
		// setter after construction is what gets written.
		binDxfWriter.WriteAttribute(EntityTable, outStream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad013, GetPrimaryAttributes().GetX(), StringTable.GetString(1522677211));
		binDxfWriter.WriteAttribute(EntityTable, outStream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad023, GetPrimaryAttributes().GetY(), StringTable.GetString(1522677211));
		binDxfWriter.WriteAttribute(EntityTable, outStream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad033, GetPrimaryAttributes().GetZ(), StringTable.GetString(1522677211));
		binDxfWriter.WriteAttribute(EntityTable, outStream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad014, GetSecondaryAttributes().GetX(), StringTable.GetString(1522677211));
		binDxfWriter.WriteAttribute(EntityTable, outStream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad024, GetSecondaryAttributes().GetY(), StringTable.GetString(1522677211));
		binDxfWriter.WriteAttribute(EntityTable, outStream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad034, GetSecondaryAttributes().GetZ(), StringTable.GetString(1522677211));
		binDxfWriter.WriteExtendedData(outStream, GetHeader());
	}
}
