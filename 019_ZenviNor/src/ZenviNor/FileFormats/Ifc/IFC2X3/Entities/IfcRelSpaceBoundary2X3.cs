using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelSpaceBoundary2X3 : IfcRelConnects2X3 {
	private IfcSpace2X3 relatingSpace;
	private IfcElement2X3 relatedBuildingElement;
	private IfcConnectionGeometry2X3 connectionGeometry;
	private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPhysicalOrVirtualEnum2X3? physicalOrVirtualBoundary;
	private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcInternalOrExternalEnum2X3? internalOrExternalBoundary;

	[EntityAttribute]
	public IfcSpace2X3 RelatingSpace {
		get { return relatingSpace; }
		set { relatingSpace = value;}
	}
	[EntityAttribute]
	public IfcElement2X3 RelatedBuildingElement {
		get { return relatedBuildingElement; }
		set { relatedBuildingElement = value;}
	}
	[EntityAttribute]
	public IfcConnectionGeometry2X3 ConnectionGeometry {
		get { return connectionGeometry; }
		set { connectionGeometry = value;}
	}
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPhysicalOrVirtualEnum2X3? PhysicalOrVirtualBoundary {
		get { return physicalOrVirtualBoundary; }
		set { physicalOrVirtualBoundary = value;}
	}
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcInternalOrExternalEnum2X3? InternalOrExternalBoundary {
		get { return internalOrExternalBoundary; }
		set { internalOrExternalBoundary = value;}
	}

}
}
