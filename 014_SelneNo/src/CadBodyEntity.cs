/*
 * Models a body entity that carries one short value, the modeler version, in its Cad070 attribute.
 * The constructor creates that attribute and sets the entity type. The accessors read and write
 * the attribute. WriteEntityData writes, in order, the shared entity data, a subclass marker, the
 * version value, nested entities and extended data.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed partial class CadBodyEntity : CadSectionBase
{
	public CadBodyEntity()
	{
		// The attribute is created here so that the accessors and WriteEntityData always find it,
		// because they use it without a null check.
		this.modelerVersion = (CadShortEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad070, this, StringTable.GetString(1522676550));
		this.SetEntityType(CadEntityTypeName.BODY);
	}

	public short GetModelerVersion()
	{
		return this.modelerVersion.GetValue52();
	}

	public void SetModelerVersion(short value)
	{
		this.modelerVersion.SetValue(value);
	}

	internal override void AcceptPrimary(CadEntityVisitor visitor)
	{
		visitor.VisitEntity59(this);
	}

	internal override void WriteEntityData(CadDxfWriter exportContext, StreamContainer outputData)
	{
		base.WriteEntity(exportContext, outputData, string.Empty, false);
		exportContext.WriteSubclassMarker(outputData, StringTable.GetString(1522881431), StringTable.GetString(1522676550), CadAcadVersion.NONE, 3, 1);
		exportContext.WriteAttribute(base.EntityTable, outputData, CadEntityAttribute.Cad070, this.GetModelerVersion(), StringTable.GetString(1522676550));
		base.ExportEntities(exportContext, outputData);
		exportContext.WriteExtendedData(outputData, this.GetHeader());
	}
}
