using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Linq;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	///<summary>
	/// IfcShapeAspect is that part of the shape of a product, or prospective product, which is defined by a (redundant) grouping of product definition shape representations.
	/// </summary>
	/// <remarks>
	/// IfcShapeAspect provides to relate the product shape to an optional name and description, and optionally to the definition of the product shape itself (IfcProductDefinitionShape).It allows for a single product definition shape to apply to one or more shape aspects, by being referenced by one or more products.  It also allows for one or more shape representations to be supplied, which correspond to a single product shape definition (if the definition of the product shape is used).
	/// 
	///   
	/// 
	/// NOTE    The instance of IfcShapeAspect may or may not have an IfcProductDefinitionShape entity as provided by the inverse attribute OfProductRepresentation. This product definition shape, as provided by ProductDefinitional attribute, is used to describe the shape of:
	///    * the complete product to which it applies, 
	///    * a separate shape for the complete product, for a given context, 
	///    * one aspect of the physical shape of the product, 
	///    * and to the case of the prospective or non-prospective product.
	/// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcShapeAspect : IfcEntityBase
	{
		IfcCollection<IfcShapeModel> _ShapeRepresentations;
		IfcLabel _Name;
		IfcText _Description;
		IfcLogical _ProductDefinitional;
		IfcProductRepresentationSelect _PartOfProductDefinitionShape;

		///<summary>
		/// Shape representation of the aspect.
		/// </summary>

		[PropertyPosition]
		[EntityType(Type = typeof(IfcShapeModel))]
		public IfcCollection<IfcShapeModel> ShapeRepresentations {
			get => _ShapeRepresentations;
			set => _ShapeRepresentations = value;
		}

		///<summary>
		/// Name of the aspect.
		/// </summary>

		[PropertyPosition]
		public IfcLabel Name {
			get => _Name;
			set => _Name = value;
		}

		///<summary>
		/// Description of the aspect.
		/// </summary>

		[PropertyPosition]
		public IfcText Description {
			get => _Description;
			set => _Description = value;
		}

		///<summary>
		/// TRUE indicates that the associated shape defines the physical shape of a product or its type.
		/// FALSE indicates that it defines a product occurrence, separate from its type.
		/// </summary>
		/// <remarks>
		/// HISTORY: New attribute in IFC2x2.
		/// </remarks>

		[PropertyPosition]
		public IfcLogical ProductDefinitional {
			get => _ProductDefinitional;
			set => _ProductDefinitional = value;
		}

		///<summary>
		/// Selection of a type of product, or of the properties of products or of their relationships, for which this shape aspect is applicable.
		/// Note that this select type list draws on three aspects of product definition - type (thing.type), properties (property.property_select) or relationship (product_relational_select).
		/// </summary>

		[PropertyPosition]
		public IfcProductRepresentationSelect PartOfProductDefinitionShape {
			get => _PartOfProductDefinitionShape;
			set => _PartOfProductDefinitionShape = value;
		}

		private bool IsReferencedBy(IfcExternalReferenceRelationship relationship)
		{
			if (relationship.RelatedResourceObjects != null)
				return relationship.RelatedResourceObjects.Select<object>(item => item.Value).Contains(this);
			return false;
		}
	}
}
