/*
 * Gives an entity typed as a sky-light background a replaceable list of child CAD objects, and
 * sends visitors to it through VisitEntity98.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// Sky-light background entity holding a list of child objects.
/// </summary>
[LabelAttribute]
internal sealed class VisitableEntryList : CadEntity8
{
	public VisitableEntryList()
	{
		this.SetObjectType(CadConsts.CadObjectTypeName.SKYLIGHT_BACKGROUND);
		this.entries = new List<CadObjectBase>();
	}

	public List<CadObjectBase> GetEntries()
	{
		// Returns the stored list itself, so any change a caller makes alters this entity's
		// entries.
		return this.entries;
	}

	public void SetEntries(List<CadObjectBase> value)
	{
		this.entries = value;
	}

	internal override void AcceptPrimary(CadEntityVisitor visitor)
	{
		visitor.VisitEntity98(this);
	}

	private List<CadObjectBase> entries;
}
