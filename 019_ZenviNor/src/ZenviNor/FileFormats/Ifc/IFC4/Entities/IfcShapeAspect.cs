/*
 * Stores a shape aspect's attributes as plain properties, each reading and writing one private
 * field with no checks, so they can be set in any order or left unset. ShapeRepresentations ties
 * the aspect to IfcShapeModel objects, and IfcShapeModel reads that collection to decide whether a
 * model belongs to a given aspect.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	// ENTITY IfcShapeAspect 
	/// <remarks>
	/// 	<para>Definition from IFC4.2 documentation: http://www.buildingsmart-tech.org/ifc/IFC4x2/beta1/html/schema/ifcproductextension/lexical/ifcshapeaspect.htm</para>
	/// </remarks>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcShapeAspect : IfcEntityBase
	{
		/// <summary>
		/// Starts as null until assigned; IfcShapeModel's membership check treats a null collection
		/// as holding no models, so an aspect without one matches none.
		/// </summary>
		private IfcCollection<IfcShapeModel> _shapeRepresentations; //: SET [1:?] OF IfcShapeModel;
		/// <summary>
		/// Name and Description get no defaults here and stay unset unless a caller assigns them.
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel _name; //: OPTIONAL IfcLabel;
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText _description; //: OPTIONAL IfcText;
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLogical _productDefinitional; //: OPTIONAL IfcLogical;
		/// <summary>
		/// Typed as a select, so the field can hold any object that type admits; the setter stores
		/// it without checking which kind it is.
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcProductRepresentationSelect _partOfProductDefinitionShape; //: OPTIONAL IfcProductRepresentationSelect;
		
		/// <summary>
		/// Besides the persisted marker, the item-type attribute records IfcShapeModel as the
		/// element type in metadata that reflection can read.
		/// </summary>
		[IfcPersistedProperty]
		[IfcCollectionItemType(ItemType = typeof(IfcShapeModel))]
		public IfcCollection<IfcShapeModel> @ShapeRepresentations {
			get{ return this._shapeRepresentations; }
			set{ this._shapeRepresentations = value; }
		}
		
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel @Name {
			get{ return this._name; }
			set{ this._name = value; }
		}
		
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText @Description {
			get{ return this._description; }
			set{ this._description = value; }
		}
		
		/// <remarks>Definition from IFC2x Edition 3 documentation: http://www.buildingsmart-tech.org/ifc/ifc2x3/tc1/html/ifcproductextension/lexical/ifcshapeaspect.htm</remarks>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLogical @ProductDefinitional {
			get{ return this._productDefinitional; }
			set{ this._productDefinitional = value; }
		}
		
		/// <remarks>Definition from IFC2x Edition 3 documentation: http://www.buildingsmart-tech.org/ifc/ifc2x3/tc1/html/ifcproductextension/lexical/ifcshapeaspect.htm</remarks>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcProductRepresentationSelect @PartOfProductDefinitionShape {
			get{ return this._partOfProductDefinitionShape; }
			set{ this._partOfProductDefinitionShape = value; }
		}
	}
	
}
