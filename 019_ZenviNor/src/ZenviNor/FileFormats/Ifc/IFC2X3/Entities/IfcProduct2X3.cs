using System;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using System.Xml.Schema;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
    /// Represents the IfcProduct entity.
    /// </summary>
    /// <remarks>
    /// The <b>IfcProduct</b> is the abstract supertype for all things tangible
    /// that are present in a building. It includes two different<br />
    /// ideas, which are aggregated or bundled into one concept:<br />
    /// .relative spatial positioning,<br />
    /// .placement in space and optional object shape.<br />
    /// The placement concept defines the optional local placement relative to the<br />
    /// spatial structure element that the product is spatially positioned within.<br />
    /// The recursive definition of local placements can be applied through the<br />
    /// ObjectPlacement attribute.<br />
    /// The object shape of an IfcProduct is given by its optional<br />
    /// IfcProductRepresentation, which allows for multiple shape representations.<br />
    /// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public abstract class IfcProduct2X3 : IfcObject2X3, IIfcContainer, IPlacedProduct, IIfcNamed, IIfcRelatable, IIfcEntity, IDrawingEntity
	{
private IfcObjectPlacement2X3 m_objectPlacement;
private IfcProductRepresentation2X3 m_representation;
		IIfcItemHolder IIfcContainer.GetGeometry()
		{
			return Representation;
		}
		IPlacementHolder IIfcContainer.GetPlacement()
		{
			return ObjectPlacement;
		}
		/// <summary>
        /// Local placement of the object with respect to the global coordinate system, or with respect to the placement of the spatial container that this product is placed relative to.
        /// </summary>
        /// <value>
        /// A <see cref="IfcObjectPlacement2X3">IfcObjectPlacement</see> value defining the local coordinate system assigned to a product with respect to its spatial context.
        /// In case of a global placement, it is the coordinate system as an axis placement.
        /// In case of a relative placement, it is the a location coordinate system.
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>ObjectPlacement</b>. Relative placement to its element's
        /// container (or to the world coordinate system when absolute<br />
        /// placement). The placement can be provided in the form by a
        /// hierarchy of local coordinate systems. EXPRESS
        /// Specification:
        /// <code>
        ///* 
        /// ATTRIBUTE ObjectPlacement : OPTIONAL IfcObjectPlacement;
        ///*
        /// </code>
        /// </remarks>
		[EntityAttribute]
		public IfcObjectPlacement2X3 ObjectPlacement
		{
			get 
			{
				return this.m_objectPlacement;
			}
			set 
			{
				this.m_objectPlacement = value;
			}
		}
		/// <summary>
        /// The optional reference to all the definitions and mapping of shape representation to this product.
        /// </summary>
        /// <value>
        /// An <see cref="IfcProductRepresentation2X3">IfcProductRepresentation</see> value.
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>Representation</b>. Representation is the
        /// optional representation of the object within different<br />
        /// contexts - the <b>IfcShapRepresentation</b> itself might<br />
        /// be used for the purpose of graphical representation
        /// interchange. EXPRESS
        /// Specification:
        /// <code>
        ///* 
        /// ATTRIBUTE Representation : OPTIONAL IfcProductRepresentation;
        ///*
        /// </code>
        /// </remarks>
		[EntityAttribute]
		public IfcProductRepresentation2X3 Representation
		{
			get 
			{
				return this.m_representation;
			}
			set 
			{
				this.m_representation = value;
			}
		}
		private bool IsRelatingProduct(IfcRelAssignsToProduct2X3 assignment)
		{
			return (assignment.RelatingProduct != null) ? assignment.RelatingProduct.Equals(this) : default(bool);
		}
	}

} 
