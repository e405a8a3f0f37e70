using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{

	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public abstract class IfcObjectPlacement2X3 : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcEntityBase, IPlacementHolder, IIfcEntity, IDrawingEntity
	{

		private bool IsPlacementOfProduct(ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProduct2X3 product)
		{
			if (((product.ObjectPlacement != null) 
						&& product.ObjectPlacement.Equals(this)))
			{
				return true;
			}
			return false;
		}

		private bool IsRelativePlacementOf(ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcLocalPlacement2X3 placement)
		{
			if (((placement.PlacementRelTo != null) 
						&& placement.PlacementRelTo.Equals(this)))
			{
				return true;
			}
			return false;
		}
	}
}
