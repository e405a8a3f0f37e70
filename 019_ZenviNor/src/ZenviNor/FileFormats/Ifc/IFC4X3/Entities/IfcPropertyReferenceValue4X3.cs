using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcPropertyReferenceValue4X3 : IfcSimpleProperty4X3
	{
		[EntityAttribute]
		public IfcText4X3 UsageName { get; set; }

		[EntityAttribute]
		public IfcObjectReferenceSelect4X3 PropertyReference { get; set; }
	}
}
