using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcPropertySetTemplate4X3 : IfcPropertyTemplateDefinition4X3
	{
		[EntityAttribute]
		public IfcPropertySetTemplateTypeEnum4X3? TemplateType { get; set; }

		[EntityAttribute]
		public IfcIdentifier4X3 ApplicableEntity { get; set; }

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcPropertyTemplate4X3))]
		public IfcCollection<IfcPropertyTemplate4X3> HasPropertyTemplates { get; set; }

		private bool notFor(IfcRelDefinesByTemplate4X3 x)
		{
			if ((object)x.RelatingTemplate != null)
			{
				return x.RelatingTemplate.Equals((object)this);
			}
			return false;
		}
	}
}
