/*
 * Sets up a SCALE object. The constructor registers the object type and creates attributes for
 * codes 70, 300, 140, 141 and 290 under one string-table group key. AcceptVisitor dispatches to
 * VisitEntity105, so visitors handle this object through that overload.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

/// <summary>
/// Scale Cad Object.
/// </summary>
internal sealed class CadHandler : CadEntity8
{
	public CadHandler()
	{
		this.SetObjectType(CadObjectTypeName.SCALE);
		CadAttributeFactory.CreateEntity(CadEntityAttribute.Cad070, (CadDocumentBase) this, StringTable.GetString(1522674427));
		CadAttributeFactory.CreateEntity(CadEntityAttribute.Cad300, (CadDocumentBase) this, StringTable.GetString(1522674427));
		CadAttributeFactory.CreateEntity(CadEntityAttribute.Cad140, (CadDocumentBase) this, StringTable.GetString(1522674427));
		CadAttributeFactory.CreateEntity(CadEntityAttribute.Cad141, (CadDocumentBase) this, StringTable.GetString(1522674427));
		CadAttributeFactory.CreateEntity(CadEntityAttribute.Cad290, (CadDocumentBase) this, StringTable.GetString(1522674427));
	}
	/// <summary>
	/// Accepts the specified visitor.
	/// </summary>
	internal override void AcceptVisitor(CadEntityVisitor e) => e.VisitEntity105(this);
}
