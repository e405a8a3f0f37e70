using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelServicesBuildings2X3 : IfcRelConnects2X3 {
	private IfcSystem2X3 relatingSystem;
	private IfcCollection<IfcSpatialStructureElement2X3> relatedBuildings;

	[EntityAttribute]
	public IfcSystem2X3 RelatingSystem {
		get { return relatingSystem; }
		set { relatingSystem = value;}
	}
	[EntityAttribute]
	[TypeReference(TargetType=typeof(IfcSpatialStructureElement2X3))]
	public IfcCollection<IfcSpatialStructureElement2X3> RelatedBuildings {
		get { return relatedBuildings; }
		set { relatedBuildings = value;}
	}

}
}
