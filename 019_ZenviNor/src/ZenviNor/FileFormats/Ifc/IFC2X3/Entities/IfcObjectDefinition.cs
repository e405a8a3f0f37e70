namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using System;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcObjectDefinition : IfcRoot, IfcObjectDefinitionSelect, IfcDefinitionSelect, IIfcEntity, IDrawingEntity
	{
		string IfcObjectDefinitionSelect.GetGlobalIdValue()
		{
			return GlobalId.Value;
		}
		
		private bool IsAssignedByPredicate(IfcRelAssigns relation)
		{
			if ((relation.RelatedObjects != null))
			{
				return relation.RelatedObjects.Contains(this);
			}
			return false;
		}
		
		private bool IsDecomposedByPredicate(IfcRelDecomposes relation)
		{
			if ((relation.RelatingObject != null))
			{
				return relation.RelatingObject.Equals(this);
			}
			return false;
		}
		
		private bool DecomposesPredicate(IfcRelDecomposes relation)
		{
			if ((relation.RelatedObjects != null))
			{
				return relation.RelatedObjects.Contains(this);
			}
			return false;
		}
		
		private bool HasAssociationsPredicate(IfcRelAssociates relation)
		{
			if ((relation.RelatedObjects != null))
			{
				return relation.RelatedObjects.Contains(this);
			}
			return false;
		}
	}
}
