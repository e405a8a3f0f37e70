using System;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// [5.2/22]
	/// 
	/// An IfcMaterialDefinition is an abstract supertype for all types of IfcMaterial that holds a material description, possibly aggregated in a material constituent set, to be assigned to a particular building element, or to other constituent set types.
	/// 
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public abstract class IfcMaterialDefinition4 : IfcEntityBase
	{
		
		/* INV */
		private bool valRelMaterialAssociationsRelatingMaterial(IfcRelAssociatesMaterial4 o) {
			return (o.RelatingMaterial != null && o.RelatingMaterial.Equals(this));
		}
		private bool valExtRefRelationshipAssignedToMaterialDefinitionRelatingReference(IfcExternalReferenceRelationship4 o) {
			return (o.RelatedResourceObjects != null && o.RelatedResourceObjects.Select<object>(_ => _.Value).Contains(this));
		}
		private bool valMatDefinitionPropertiesAssignedToMaterialDefinitionMaterial(IfcMaterialProperties4 o) {
			return (o.Material != null && o.Material.Equals(this));
		}
		
		
	}
	
}
