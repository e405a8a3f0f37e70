/*
 * Associates the inherited related objects with a classification given through
 * IfcClassificationSelect4X3, so the relating side may be any kind that select admits.
 * RelatingClassification is stored and returned unchanged.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Generator = global::System.CodeDom.Compiler.GeneratedCodeAttribute;
	using PredefinedTypes = global::ZenviNor.FileFormats.Ifc.IFC4X3.Types;

	[Generator("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcRelAssociatesClassification4X3 : IfcRelAssociates4X3
	{
		private PredefinedTypes.IfcClassificationSelect4X3 relatingClassification;

		[EntityAttribute]
		public PredefinedTypes.IfcClassificationSelect4X3 RelatingClassification
		{
			get
			{
				return this.relatingClassification;
			}
			set
			{
				this.relatingClassification = value;
			}
		}
	}
}
