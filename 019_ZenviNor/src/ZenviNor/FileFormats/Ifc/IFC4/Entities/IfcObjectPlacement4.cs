using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///<summary>
	///<para>
	///<b> IFC4 Entity Type Description: </b> The generic type for the definition of the placement of an object within the project.
	///</para>
	///</summary>
	///
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcObjectPlacement4 : IfcEntityBase, IPlacementHolder, IIfcEntity, IDrawingEntity
	{
		private bool IsObjectPlacementOf(IfcProduct4 product)
		{
			if (object.ReferenceEquals(product.ObjectPlacement, null))
			{
				return false;
			}

			return product.ObjectPlacement.Equals(this);
		}

		private bool IsRelativePlacementOf(IfcLocalPlacement4 placement)
		{
			if (object.ReferenceEquals(placement.PlacementRelTo, null))
			{
				return false;
			}

			return placement.PlacementRelTo.Equals(this);
		}
	}
}
