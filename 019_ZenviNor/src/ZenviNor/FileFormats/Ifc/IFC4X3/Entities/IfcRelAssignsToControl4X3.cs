/*
 * Assigns the related objects inherited from IfcRelAssigns4X3 to one control object held in
 * RelatingControl, which the property stores and returns without any check.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Generator = global::System.CodeDom.Compiler.GeneratedCodeAttribute;

	[Generator("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcRelAssignsToControl4X3 : IfcRelAssigns4X3
	{
		private IfcControl4X3 relatingControl;

		[EntityAttribute]
		public IfcControl4X3 RelatingControl
		{
			get
			{
				return this.relatingControl;
			}
			set
			{
				this.relatingControl = value;
			}
		}
	}
}
