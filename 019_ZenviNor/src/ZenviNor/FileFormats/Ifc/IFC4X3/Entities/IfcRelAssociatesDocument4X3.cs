/*
 * Associates the inherited related objects with a document given through IfcDocumentSelect4X3, so
 * the relating side is not tied to one entity class. RelatingDocument is stored and returned as
 * is, with no check on the value.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Generator = global::System.CodeDom.Compiler.GeneratedCodeAttribute;
	using PredefinedTypes = global::ZenviNor.FileFormats.Ifc.IFC4X3.Types;

	[Generator("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcRelAssociatesDocument4X3 : IfcRelAssociates4X3
	{
		private PredefinedTypes.IfcDocumentSelect4X3 relatingDocument;

		[EntityAttribute]
		public PredefinedTypes.IfcDocumentSelect4X3 RelatingDocument
		{
			get
			{
				return this.relatingDocument;
			}
			set
			{
				this.relatingDocument = value;
			}
		}
	}
}
