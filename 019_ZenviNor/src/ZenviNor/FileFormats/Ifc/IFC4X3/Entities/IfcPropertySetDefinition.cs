using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	//ENTITY IfcPropertySetDefinition
	//SUBTYPE OF IfcPropertyDefinition
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcPropertySetDefinition : IfcPropertyDefinition
	{
		#region Fields
		#endregion

		#region Properties
		#endregion

		#region REVERSE
		#endregion

		#region INVERSE
		private bool Inverse_DefinesType(IfcTypeObject typeObject)
		{
			return typeObject.HasPropertySets != null && typeObject.HasPropertySets.Contains(this);
		}

		private bool Inverse_DefinesOccurrence(IfcRelDefinesByTemplate relationship)
		{
			return relationship.RelatedPropertySets != null && relationship.RelatedPropertySets.Contains(this);
		}

		private bool Inverse_IsDefinedBy(IfcRelDefinesByProperties relationship)
		{
			return relationship.RelatingPropertyDefinition != null && relationship.RelatingPropertyDefinition.Equals(this);
		}
		#endregion

		#region DERIVE
		#endregion

		#region CONSTRAINTS
		#endregion
	}
}
