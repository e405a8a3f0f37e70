using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
using System;using System.CodeDom.Compiler;
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTimeSeriesValue : IfcEntityBase {
	private IfcCollection<IfcValue> listValues;
	[Required]
	[Inverse(ItemType = typeof(IfcValue))]
	public IfcCollection<IfcValue> ListValues {
		get {
			return this.listValues;
		}
		set {
			listValues = value;
		}
	}
}
}
