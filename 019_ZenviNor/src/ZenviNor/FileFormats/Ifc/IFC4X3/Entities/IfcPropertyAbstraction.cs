using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	//ENTITY IfcPropertyAbstraction
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcPropertyAbstraction : IfcEntityBase
	{
		#region REVERSE
		#endregion

		#region INVERSE
		private bool Inverse_PropertiesForDependency(IfcExternalReferenceRelationship relationship)
		{
			return relationship.RelatedResourceObjects != null && relationship.RelatedResourceObjects.Select<object>(i => i.Value).Contains(this);
		}
		#endregion

		#region DERIVE
		#endregion

		#region CONSTRAINTS
		#endregion

		#region IfcRoot
		#endregion
	}
}
