using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcPropertyEnumeration4X3 : IfcPropertyAbstraction4X3
	{
		[EntityAttribute]
		public IfcLabel4X3 Name { get; set; }

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcValue4X3))]
		public IfcCollection<IfcValue4X3> EnumerationValues { get; set; }

		[EntityAttribute]
		public IfcUnit4X3 Unit { get; set; }
	}
}
