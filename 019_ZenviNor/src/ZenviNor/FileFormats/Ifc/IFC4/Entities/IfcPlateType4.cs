using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]

[ComVisibleAttribute(false)]

public class IfcPlateType4 : IfcBuildingElementType4 {
#region Properties

private IfcPlateTypeEnum4? predefinedType;
[EntityAttribute]
public IfcPlateTypeEnum4? PredefinedType {
	get {
		return this.predefinedType;
	}
	set {
		this.predefinedType = value;
	}
}
#endregion Properties
}
}
