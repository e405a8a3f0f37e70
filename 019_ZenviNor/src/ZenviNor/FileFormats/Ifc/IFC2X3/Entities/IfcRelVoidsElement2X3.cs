using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelVoidsElement2X3 : IfcRelConnects2X3 {
	private IfcElement2X3 relatingBuildingElement;
	private IfcFeatureElementSubtraction2X3 relatedOpeningElement;

	[EntityAttribute]
	public IfcElement2X3 RelatingBuildingElement {
		get { return relatingBuildingElement; }
		set { relatingBuildingElement = value;}
	}
	[EntityAttribute]
	public IfcFeatureElementSubtraction2X3 RelatedOpeningElement {
		get { return relatedOpeningElement; }
		set { relatedOpeningElement = value;}
	}

}
}
