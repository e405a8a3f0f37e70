using System.Linq;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcGrid2X3 : IfcProduct2X3
{
	private IfcCollection<IfcGridAxis2X3> uAxes;

	private IfcCollection<IfcGridAxis2X3> vAxes;

	private IfcCollection<IfcGridAxis2X3> wAxes;

	[EntityAttribute]
	[TypeReference(TargetType = typeof(IfcGridAxis2X3))]
	public IfcCollection<IfcGridAxis2X3> UAxes
	{
		get
		{
			return uAxes;
		}
		set
		{
			uAxes = value;
		}
	}

	[EntityAttribute]
	[TypeReference(TargetType = typeof(IfcGridAxis2X3))]
	public IfcCollection<IfcGridAxis2X3> VAxes
	{
		get
		{
			return vAxes;
		}
		set
		{
			vAxes = value;
		}
	}

	[EntityAttribute]
	[TypeReference(TargetType = typeof(IfcGridAxis2X3))]
	public IfcCollection<IfcGridAxis2X3> WAxes
	{
		get
		{
			return wAxes;
		}
		set
		{
			wAxes = value;
		}
	}

	private bool IsRelatedElementOf(IfcRelContainedInSpatialStructure2X3 t)
	{
		if (t.RelatedElements != null)
		{
			return t.RelatedElements.Contains(this);
		}
		return false;
	}
}
