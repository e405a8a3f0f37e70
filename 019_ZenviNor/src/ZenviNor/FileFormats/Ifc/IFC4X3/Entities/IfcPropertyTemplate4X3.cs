using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public abstract class IfcPropertyTemplate4X3 : IfcPropertyTemplateDefinition4X3
	{
		private bool applies(IfcComplexPropertyTemplate4X3 x)
		{
			if (x.HasPropertyTemplates != null)
			{
				return x.HasPropertyTemplates.Contains(this);
			}
			return false;
		}

		private bool notFor(IfcPropertySetTemplate4X3 x)
		{
			if (x.HasPropertyTemplates != null)
			{
				return x.HasPropertyTemplates.Contains(this);
			}
			return false;
		}
	}
}
