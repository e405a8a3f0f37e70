using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public abstract class IfcPropertySetDefinition4X3 : IfcPropertyDefinition4X3
	{
		private bool notFor(IfcTypeObject4X3 x)
		{
			if (x.HasPropertySets != null)
			{
				return x.HasPropertySets.Contains(this);
			}
			return false;
		}

		private bool notForDefinedby(IfcRelDefinesByTemplate4X3 x)
		{
			if (x.RelatedPropertySets != null)
			{
				return x.RelatedPropertySets.Contains(this);
			}
			return false;
		}

		private bool notForRelDefinesByProperties(IfcRelDefinesByProperties4X3 x)
		{
			if (x.RelatingPropertyDefinition != null)
			{
				return x.RelatingPropertyDefinition.Equals((object)this);
			}
			return false;
		}
	}
}
