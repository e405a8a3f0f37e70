/*
 * A CAD entity that holds a list of child CAD objects. It tags itself with the table-geometry
 * object type and sends visitors to VisitEntity16.
 */
using System.Collections.Generic;

[Label]
internal sealed class GeometryList : CadEntity8
{
	private List<CadObjectBase> items;

	public GeometryList()
	{
		SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.TABLEGEOMETRY);
		items = new List<CadObjectBase>();
	}

	public List<CadObjectBase> Items()
	{
		return items;
	}

	/// <summary>
	/// Replaces the stored list reference itself rather than copying items into it. A null value is
	/// stored as given.
	/// </summary>
	public void Items(List<CadObjectBase> value)
	{
		items = value;
	}

	internal override void AcceptPrimary(CadEntityVisitor visitor)
	{
		visitor.VisitEntity16(this);
	}
}
