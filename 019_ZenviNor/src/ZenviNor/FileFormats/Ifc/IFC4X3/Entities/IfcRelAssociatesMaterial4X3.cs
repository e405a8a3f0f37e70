/*
 * Associates the inherited related objects with a material given through IfcMaterialSelect4X3, so
 * the relating side is not tied to one entity class. RelatingMaterial is stored and returned as
 * is, with no check on the value.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Generator = global::System.CodeDom.Compiler.GeneratedCodeAttribute;
	using PredefinedTypes = global::ZenviNor.FileFormats.Ifc.IFC4X3.Types;

	[Generator("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcRelAssociatesMaterial4X3 : IfcRelAssociates4X3
	{
		private PredefinedTypes.IfcMaterialSelect4X3 relatingMaterial;

		[EntityAttribute]
		public PredefinedTypes.IfcMaterialSelect4X3 RelatingMaterial
		{
			get
			{
				return this.relatingMaterial;
			}
			set
			{
				this.relatingMaterial = value;
			}
		}
	}
}
