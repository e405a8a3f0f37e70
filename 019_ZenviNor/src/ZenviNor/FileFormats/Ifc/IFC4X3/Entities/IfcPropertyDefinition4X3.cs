using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public abstract class IfcPropertyDefinition4X3 : IfcRoot4X3
	{
		private bool notForRelassociates(IfcRelDeclares4X3 x)
		{
			if (x.RelatedDefinitions != null)
			{
				return x.RelatedDefinitions.Select<object>((IfcDefinitionSelect4X3 q) => q.Value).Contains(this);
			}
			return false;
		}

		private bool notForRelassociates(IfcRelAssociates4X3 x)
		{
			if (x.RelatedObjects != null)
			{
				return x.RelatedObjects.Select<object>((IfcDefinitionSelect4X3 q) => q.Value).Contains(this);
			}
			return false;
		}
	}
}
