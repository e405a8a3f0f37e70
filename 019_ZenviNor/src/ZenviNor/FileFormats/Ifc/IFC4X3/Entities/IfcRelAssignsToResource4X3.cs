/*
 * Assigns the inherited related objects to a resource given through the select type
 * IfcResourceSelect4X3. RelatingResource is a plain stored value with no check, and setting it
 * does not alter the related objects collection.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Generator = global::System.CodeDom.Compiler.GeneratedCodeAttribute;
	using PredefinedTypes = global::ZenviNor.FileFormats.Ifc.IFC4X3.Types;

	[Generator("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcRelAssignsToResource4X3 : IfcRelAssigns4X3
	{
		private PredefinedTypes.IfcResourceSelect4X3 relatingResource;

		[EntityAttribute]
		public PredefinedTypes.IfcResourceSelect4X3 RelatingResource
		{
			get
			{
				return this.relatingResource;
			}
			set
			{
				this.relatingResource = value;
			}
		}
	}
}
