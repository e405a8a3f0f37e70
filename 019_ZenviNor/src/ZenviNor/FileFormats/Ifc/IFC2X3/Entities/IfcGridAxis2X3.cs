using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcGridAxis2X3 : IfcEntityBase
{
	private IfcLabel2X3 axisTag;

	private IfcCurve2X3 axisCurve;

	private IfcBoolean2X3 sameSense;

	[EntityAttribute]
	public IfcLabel2X3 AxisTag
	{
		get
		{
			return axisTag;
		}
		set
		{
			axisTag = value;
		}
	}

	[EntityAttribute]
	public IfcCurve2X3 AxisCurve
	{
		get
		{
			return axisCurve;
		}
		set
		{
			axisCurve = value;
		}
	}

	[EntityAttribute]
	public IfcBoolean2X3 SameSense
	{
		get
		{
			return sameSense;
		}
		set
		{
			sameSense = value;
		}
	}

	private bool IsWAxisOf(IfcGrid2X3 t)
	{
		if (t.WAxes != null)
		{
			return t.WAxes.Contains(this);
		}
		return false;
	}

	private bool IsVAxisOf(IfcGrid2X3 t)
	{
		if (t.VAxes != null)
		{
			return t.VAxes.Contains(this);
		}
		return false;
	}

	private bool IsUAxisOf(IfcGrid2X3 t)
	{
		if (t.UAxes != null)
		{
			return t.UAxes.Contains(this);
		}
		return false;
	}

	private bool IsIntersectingAxisOf(IfcVirtualGridIntersection2X3 t)
	{
		if (t.IntersectingAxes != null)
		{
			return t.IntersectingAxes.Contains(this);
		}
		return false;
	}
}
