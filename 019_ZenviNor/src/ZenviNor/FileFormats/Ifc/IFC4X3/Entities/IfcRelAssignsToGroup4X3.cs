/*
 * Assigns the inherited related objects to one group held in RelatingGroup.
 * IfcRelAssignsToGroupByFactor4X3 derives from this class and keeps that property.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Generator = global::System.CodeDom.Compiler.GeneratedCodeAttribute;

	[Generator("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcRelAssignsToGroup4X3 : IfcRelAssigns4X3
	{
		private IfcGroup4X3 relatingGroup;

		[EntityAttribute]
		public IfcGroup4X3 RelatingGroup
		{
			get
			{
				return this.relatingGroup;
			}
			set
			{
				this.relatingGroup = value;
			}
		}
	}
}
