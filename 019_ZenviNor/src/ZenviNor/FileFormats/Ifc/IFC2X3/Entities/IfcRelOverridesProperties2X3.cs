using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelOverridesProperties2X3 : IfcRelDefinesByProperties2X3 {
	private IfcCollection<IfcProperty2X3> overridingProperties;

	[EntityAttribute]
	[TypeReference(TargetType=typeof(IfcProperty2X3))]
	public IfcCollection<IfcProperty2X3> OverridingProperties {
		get { return overridingProperties; }
		set { overridingProperties = value;}
	}

}
}
