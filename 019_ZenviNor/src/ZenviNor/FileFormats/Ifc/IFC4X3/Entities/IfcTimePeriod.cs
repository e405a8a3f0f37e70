using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
using System;using System.CodeDom.Compiler;
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTimePeriod : IfcEntityBase {
	private IfcTime startTime;
	private IfcTime endTime;
	[Required]
	public IfcTime StartTime {
		get {
			return this.startTime;
		}
		set {
			startTime = value;
		}
	}
	[Required]
	public IfcTime EndTime {
		get {
			return this.endTime;
		}
		set {
			endTime = value;
		}
	}
}
}
