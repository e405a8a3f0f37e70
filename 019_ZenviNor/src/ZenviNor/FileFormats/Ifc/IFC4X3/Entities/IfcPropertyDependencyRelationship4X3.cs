using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcPropertyDependencyRelationship4X3 : IfcResourceLevelRelationship4X3
	{
		[EntityAttribute]
		public IfcProperty4X3 DependingProperty { get; set; }

		[EntityAttribute]
		public IfcProperty4X3 DependantProperty { get; set; }

		[EntityAttribute]
		public IfcText4X3 Expression { get; set; }
	}
}
