using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcPropertySet4X3 : IfcPropertySetDefinition4X3
	{
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcProperty4X3))]
		public IfcCollection<IfcProperty4X3> HasProperties { get; set; }
	}
}
