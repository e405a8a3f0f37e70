using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcCsgSolid2X3 : IfcSolidModel2X3, IIfcSelectable, IGeometricItem2, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
	{
	
		
		IIfcSelect IIfcSelectable.GetSelect()
		{
			return TreeRootExpression;
		}
	
		/// <summary>
		/// <p>Parameter TreeRootExpression</p>
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcCsgSelect2X3 TreeRootExpression
		{
			get; set;
		}
	
	}
}
