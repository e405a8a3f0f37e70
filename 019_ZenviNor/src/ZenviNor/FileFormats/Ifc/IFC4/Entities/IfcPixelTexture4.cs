using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]

[ComVisibleAttribute(false)]

public class IfcPixelTexture4 : IfcSurfaceTexture4 {
#region Properties

private IfcInteger4 width;
[EntityAttribute]
public IfcInteger4 Width {
	get {
		return this.width;
	}
	set {
		this.width = value;
	}
}

private IfcInteger4 height;
[EntityAttribute]
public IfcInteger4 Height {
	get {
		return this.height;
	}
	set {
		this.height = value;
	}
}

private IfcInteger4 colourComponents;
[EntityAttribute]
public IfcInteger4 ColourComponents {
	get {
		return this.colourComponents;
	}
	set {
		this.colourComponents = value;
	}
}

private IfcCollection<IfcBinary4> pixel;
[EntityAttribute]
[TypeReference(TargetType = typeof(IfcBinary4))]
public IfcCollection<IfcBinary4> Pixel {
	get {
		return this.pixel;
	}
	set {
		this.pixel = value;
	}
}
#endregion Properties
}
}
