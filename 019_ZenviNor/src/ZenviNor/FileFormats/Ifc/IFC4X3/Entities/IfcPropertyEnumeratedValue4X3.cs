using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcPropertyEnumeratedValue4X3 : IfcSimpleProperty4X3
	{
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcValue4X3))]
		public IfcCollection<IfcValue4X3> EnumerationValues { get; set; }

		[EntityAttribute]
		public IfcPropertyEnumeration4X3 EnumerationReference { get; set; }
	}
}
