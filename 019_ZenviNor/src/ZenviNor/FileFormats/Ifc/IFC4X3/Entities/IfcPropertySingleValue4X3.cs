using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcPropertySingleValue4X3 : IfcSimpleProperty4X3
	{
		[EntityAttribute]
		public IfcValue4X3 NominalValue { get; set; }

		[EntityAttribute]
		public IfcUnit4X3 Unit { get; set; }
	}
}
