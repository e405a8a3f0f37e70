using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]

[ComVisibleAttribute(false)]

public class IfcPlanarBox4 : IfcPlanarExtent4 {
#region Properties

private IfcAxis2Placement4 placement;
[EntityAttribute]
public IfcAxis2Placement4 Placement {
	get {
		return this.placement;
	}
	set {
		this.placement = value;
	}
}
#endregion Properties
}
}
