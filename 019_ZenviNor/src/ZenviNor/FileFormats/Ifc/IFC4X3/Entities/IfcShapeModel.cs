using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Linq;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	///<summary>
	/// An IfcShapeModel is a shape representation that is the parent of shape model representations that represent the physical shape of a product or product type.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcShapeModel : IfcRepresentation
	{
		private bool IsRepresentationOf(IfcShapeAspect aspect) => aspect.ShapeRepresentations != null && aspect.ShapeRepresentations.Contains(this);
	}
}
