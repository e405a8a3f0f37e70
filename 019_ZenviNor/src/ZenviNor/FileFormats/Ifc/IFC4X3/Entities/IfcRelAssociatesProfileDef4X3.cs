/*
 * Associates the inherited related objects with one profile definition typed IfcProfileDef4X3
 * rather than a select type. RelatingProfileDef stores and returns it unchanged.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Generator = global::System.CodeDom.Compiler.GeneratedCodeAttribute;

	[Generator("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcRelAssociatesProfileDef4X3 : IfcRelAssociates4X3
	{
		private IfcProfileDef4X3 relatingProfileDef;

		[EntityAttribute]
		public IfcProfileDef4X3 RelatingProfileDef
		{
			get
			{
				return this.relatingProfileDef;
			}
			set
			{
				this.relatingProfileDef = value;
			}
		}
	}
}
