using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelReferencedInSpatialStructure2X3 : IfcRelConnects2X3 {
	private IfcCollection<IfcProduct2X3> relatedElements;
	private IfcSpatialStructureElement2X3 relatingStructure;

	[EntityAttribute]
	[TypeReference(TargetType=typeof(IfcProduct2X3))]
	public IfcCollection<IfcProduct2X3> RelatedElements {
		get { return relatedElements; }
		set { relatedElements = value;}
	}
	[EntityAttribute]
	public IfcSpatialStructureElement2X3 RelatingStructure {
		get { return relatingStructure; }
		set { relatingStructure = value;}
	}

}
}
