using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelFlowControlElements2X3 : IfcRelConnects2X3 {
	private IfcCollection<IfcDistributionControlElement2X3> relatedControlElements;
	private IfcDistributionFlowElement2X3 relatingFlowElement;

	[EntityAttribute]
	[TypeReference(TargetType=typeof(IfcDistributionControlElement2X3))]
	public IfcCollection<IfcDistributionControlElement2X3> RelatedControlElements {
		get { return relatedControlElements; }
		set { relatedControlElements = value;}
	}
	[EntityAttribute]
	public IfcDistributionFlowElement2X3 RelatingFlowElement {
		get { return relatingFlowElement; }
		set { relatingFlowElement = value;}
	}

}
}
