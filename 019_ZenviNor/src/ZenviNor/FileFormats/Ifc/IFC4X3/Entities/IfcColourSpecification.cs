/*
 * Abstract base that adds a Name label to a presentation item and implements the colour interfaces
 * it lists, so concrete colour entities inherit both.
 */
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcColourSpecification : IfcPresentationItem, IIfcColour, IIfcColourSpecification, IIfcEntity, IDrawingEntity
	{
		Types.IfcLabel name;
		
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember]
		public Types.IfcLabel Name { get { return name; } set { name = value; } }
	}
}
