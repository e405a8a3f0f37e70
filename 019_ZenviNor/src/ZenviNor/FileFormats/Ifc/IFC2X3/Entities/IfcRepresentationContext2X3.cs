using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRepresentationContext2X3 : IfcEntityBase {
	private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 contextIdentifier;
	private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 contextType;

	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 ContextIdentifier {
		get { return contextIdentifier; }
		set { contextIdentifier = value;}
	}
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 ContextType {
		get { return contextType; }
		set { contextType = value;}
	}
	private bool IsContextOf(IfcRepresentation2X3 representation) {
		if (representation.ContextOfItems != null)
		{
			return representation.ContextOfItems.Equals(this);
		}
		return false;
	}

}
}
