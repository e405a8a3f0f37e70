using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	//ENTITY IfcPropertyDefinition
	//SUBTYPE OF IfcRoot
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcPropertyDefinition : IfcRoot
	{
		#region Fields
		#endregion

		#region Properties
		#endregion

		#region REVERSE
		#endregion

		#region INVERSE
		private bool Inverse_DefinesOccurrence(IfcRelDeclares relationship)
		{
			return relationship.RelatedDefinitions != null && relationship.RelatedDefinitions.Select<object>(i => i.Value).Contains(this);
		}

		private bool Inverse_HasAssociations(IfcRelAssociates relationship)
		{
			return relationship.RelatedObjects != null && relationship.RelatedObjects.Select<object>(i => i.Value).Contains(this);
		}
		#endregion

		#region DERIVE
		#endregion

		#region CONSTRAINTS
		#endregion
	}
}
