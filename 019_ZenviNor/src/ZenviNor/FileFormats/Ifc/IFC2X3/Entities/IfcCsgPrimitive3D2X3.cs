using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public abstract class IfcCsgPrimitive3D2X3 : IfcGeometricRepresentationItem2X3, IIfcEntityWithRepresentation, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
	{
	
		
		IIfcLinkedEntity IIfcEntityWithRepresentation.GetRepresentation()
		{
			return Position;
		}
	
		/// <summary>
		/// <p>Parameter Position</p>
		/// </summary>
		[EntityAttribute]
		public IfcAxis2Placement3D2X3 Position
		{
			get; set;
		}
	
	}
}
