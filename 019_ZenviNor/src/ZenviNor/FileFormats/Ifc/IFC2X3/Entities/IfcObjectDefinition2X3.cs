namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{

	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public abstract class IfcObjectDefinition2X3 : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRoot2X3, IIfcNamed, IIfcRelatable, IIfcEntity, IDrawingEntity
	{

		string IIfcNamed.GetGlobalId()
		{
			return this.GlobalId.Value;
		}

		private bool IsRelatedByAssignment(ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelAssigns2X3 relation)
		{
			if (((relation.RelatedObjects != null) && relation.RelatedObjects.Contains(this)))
			{
				return true;
			}
			return false;
		}

		private bool IsRelatingDecomposition(ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelDecomposes2X3 relation)
		{
			if (((relation.RelatingObject != null) 
						&& relation.RelatingObject.Equals(this)))
			{
				return true;
			}
			return false;
		}

		private bool IsRelatedByDecomposition(ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelDecomposes2X3 relation)
		{
			if (((relation.RelatedObjects != null) && relation.RelatedObjects.Contains(this)))
			{
				return true;
			}
			return false;
		}

		private bool IsRelatedByAssociation(ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelAssociates2X3 relation)
		{
			if (((relation.RelatedObjects != null) && relation.RelatedObjects.Contains(this)))
			{
				return true;
			}
			return false;
		}
	}
}
