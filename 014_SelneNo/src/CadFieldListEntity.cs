/*
 * Represents a FIELDLIST CAD entity holding an Int32 property obtained from
 * CadAttributeFactory.aseg and a list of string entries, both readable and replaceable through
 * getter/setter pairs; visitor dispatch goes to VisitEntity27.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed partial class CadFieldListEntity : CadEntity8
{
	public CadFieldListEntity()
	{
		this.SetObjectType(CadObjectTypeName.FIELDLIST);
		this.cnaq = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad090, this, ".\\UI");
		this.cnar = new List<CadStringEntry>();
	}
	public List<CadStringEntry> GetFields()
	{
		return this.cnar;
	}
	public void SetFields(List<CadStringEntry> fields)
	{
		// Stores the caller's list reference itself, so later edits to that list show through
		// GetFields.
		this.cnar = fields;
	}
	public CadInt32EntityProperty GetFieldData()
	{
		return this.cnaq;
	}
	public void SetFieldData(CadInt32EntityProperty fieldData)
	{
		this.cnaq = fieldData;
	}
	internal override void AcceptPrimary(CadEntityVisitor visitor)
	{
		visitor.VisitEntity27(this);
	}
}
