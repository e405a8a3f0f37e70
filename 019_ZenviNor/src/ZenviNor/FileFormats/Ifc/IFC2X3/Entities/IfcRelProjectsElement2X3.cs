using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelProjectsElement2X3 : IfcRelConnects2X3 {
	private IfcElement2X3 relatingElement;
	private IfcFeatureElementAddition2X3 relatedFeatureElement;

	[EntityAttribute]
	public IfcElement2X3 RelatingElement {
		get { return relatingElement; }
		set { relatingElement = value;}
	}
	[EntityAttribute]
	public IfcFeatureElementAddition2X3 RelatedFeatureElement {
		get { return relatedFeatureElement; }
		set { relatedFeatureElement = value;}
	}

}
}
