using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public abstract class IfcProduct4 : IfcObject4, IIfcContainer, IPlacedProduct, IIfcNamed, IIfcRelatable, IIfcEntity, IDrawingEntity
{

		// Inverse Attributes
		private bool IsReferencedBy (IfcRelAssignsToProduct4 v) { return v.RelatingProduct != null && v.RelatingProduct.Equals(this); }
	IIfcItemHolder IIfcContainer.GetGeometry()
	{
		return Representation;
	}
	IPlacementHolder IIfcContainer.GetPlacement()
	{
		return ObjectPlacement;
	}

		// Explicit Attributes

 private IfcObjectPlacement4 objectPlacement;
/// <summary>
		///  Definition from IFC4: Reference to a product placement. The placement may be either kept local to the item, if local, refers to another object's placement, e.g. a spatial containment relation to a building, placed in the project global coordinate system. In case of a product, the placement is specified relative to the PlacementRelTo relationship. In case of a port, the placement is specified relative to the ContainedIn spatial structure element.
		/// </summary>
		[EntityAttribute]
		public IfcObjectPlacement4 ObjectPlacement
		{
			get { return objectPlacement; }
			set
			{
				objectPlacement = value;
			}

		}
 private IfcProductRepresentation4 representation;
/// <summary>
		/// Definition from IFC4: The constrained shape representation of the IfcProduct, consisting of the different shape representations (all being of type IfcShapeModel), see IfcProductRepresentation for details.
		/// </summary>
		[EntityAttribute]
		public IfcProductRepresentation4 Representation
		{
			get { return representation; }
			set
			{
				representation = value;
			}

		}
}
}
