/*
 * Assigns the inherited related objects to a product given through the select type
 * IfcProductSelect4X3, so the relating side is not tied to one entity class. The property stores
 * and returns the value unchanged.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Generator = global::System.CodeDom.Compiler.GeneratedCodeAttribute;
	using PredefinedTypes = global::ZenviNor.FileFormats.Ifc.IFC4X3.Types;

	[Generator("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcRelAssignsToProduct4X3 : IfcRelAssigns4X3
	{
		private PredefinedTypes.IfcProductSelect4X3 relatingProduct;

		[EntityAttribute]
		public PredefinedTypes.IfcProductSelect4X3 RelatingProduct
		{
			get
			{
				return this.relatingProduct;
			}
			set
			{
				this.relatingProduct = value;
			}
		}
	}
}
