/*
 * Associates the inherited related objects with one approval held in RelatingApproval. The
 * property stores and returns the value with no check.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Generator = global::System.CodeDom.Compiler.GeneratedCodeAttribute;

	[Generator("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcRelAssociatesApproval4X3 : IfcRelAssociates4X3
	{
		private IfcApproval4X3 relatingApproval;

		[EntityAttribute]
		public IfcApproval4X3 RelatingApproval
		{
			get
			{
				return this.relatingApproval;
			}
			set
			{
				this.relatingApproval = value;
			}
		}
	}
}
