using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcPerformanceHistory2X3 : IfcControl2X3
{
	private IfcLabel2X3 lifeCyclePhase;

	[EntityAttribute]
	public IfcLabel2X3 LifeCyclePhase
	{
		get
		{
			return lifeCyclePhase;
		}
		set
		{
			lifeCyclePhase = value;
		}
	}
}
