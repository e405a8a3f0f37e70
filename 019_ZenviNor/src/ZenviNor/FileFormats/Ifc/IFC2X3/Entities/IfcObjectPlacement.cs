namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using System;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcObjectPlacement : IfcEntityBase, IfcObjectPlacementSelect, IIfcEntity, IDrawingEntity
	{
		private bool PlacesObjectPredicate(IfcProduct product)
		{
			if ((product.ObjectPlacement != null))
			{
				return product.ObjectPlacement.Equals(this);
			}
			return false;
		}
		
		private bool ReferencedByPlacementPredicate(IfcLocalPlacement placement)
		{
			if ((placement.PlacementRelTo != null))
			{
				return placement.PlacementRelTo.Equals(this);
			}
			return false;
		}
	}
}
