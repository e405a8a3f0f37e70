/*
 * Associates the inherited related objects with a library given through IfcLibrarySelect4X3, so
 * the relating side is not tied to one entity class. RelatingLibrary is stored and returned as is,
 * with no check on the value.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Generator = global::System.CodeDom.Compiler.GeneratedCodeAttribute;
	using PredefinedTypes = global::ZenviNor.FileFormats.Ifc.IFC4X3.Types;

	[Generator("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcRelAssociatesLibrary4X3 : IfcRelAssociates4X3
	{
		private PredefinedTypes.IfcLibrarySelect4X3 relatingLibrary;

		[EntityAttribute]
		public PredefinedTypes.IfcLibrarySelect4X3 RelatingLibrary
		{
			get
			{
				return this.relatingLibrary;
			}
			set
			{
				this.relatingLibrary = value;
			}
		}
	}
}
