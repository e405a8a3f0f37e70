using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.DataTypes;
using ZenviNor.FileFormats.Ifc.DynamicUtilities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.DynamicUtilities.ExpandoExtensions;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
  ///<summary>
  /// EXPRESS specification:
  /// <code>
  /// ENTITY IfcProduct
  ///   ABSTRACT SUPERTYPE OF (ONEOF (
  ///          IfcElement, 
  ///          IfcPositioningElement, 
  ///          IfcProxy, 
  ///          IfcSpatialElement, 
  ///          IfcSpatialStructureElement))
  ///SUBTYPE OF (IfcObject);
  ///  ObjectPlacement                   : OPTIONAL IfcObjectPlacement;
  ///  Representation                    : OPTIONAL IfcProductRepresentation;
  ///INVERSE
  ///  ReferencedBy                      : SET [0:?] OF IfcRelAssignsToProduct FOR RelatingProduct;
  ///  PositionedRelativeTo              : SET [0:?] OF IfcRelPositions FOR RelatedProducts;
  ///  ReferencedInStructures            : SET [0:?] OF IfcRelReferencedInSpatialStructure 
  ///END_ENTITY;
  ///</code>
  /// Definition from IAI: An identifiable occurrence of matter with a unique physical extent. The entity IfcProduct 
  /// is a supertype of all entities that bound a physical extent in space. 
  /// <para>It can be described by its form and placement in the spatial context. A product may be a spatial structure element,
  /// an element, a positioning aid, an annotation, or a furnishing element and its subtypes. </para>
  /// </summary>
  /// HISTORY: New entity in IFC Release 1.0
  /// <seealso cref="IfcElement"/>
  /// <seealso cref="IfcPositioningElement"/>
  /// <seealso cref="IfcProxy"/>
  /// <seealso cref="IfcSpatialStructureElement"/>
  /// <seealso cref="IfcFacility"/>
  /// <seealso cref="IfcGrid"/>
   [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
   public abstract class IfcProduct : IfcObject, IIfcProduct, IIfcPlacedProduct, IIfcRepresentedProduct, IIfcProductEntity, IIfcEntity, IDrawingEntity
   {
      ///<summary>
      /// Placement of the product in space by its ObjectPlacement attribute. Placement may be absolute, relative 
      /// to another product or group, relative to a grid or relative to the spatial structure element. Products may be defined without placement, and then allocated 
      /// later to placements or other relationships during a later design stage.
      ///</summary>
      [IfcEntityProperty]
      public IfcObjectPlacement ObjectPlacement { get; set; }

      /// <summary>
      /// Definition from IAI:  Definition of the shape of the product as  shape representation, as used by all applications. A product may be 
      /// defined as not having a representation, if no shape is required, representations are given by instances of IfcProductRepresentation. 
      /// EXAMPLE The use of IfcProductRepresentation within a product supports product representations of single shape representations as well as a 
      /// collection of alternate shape representations that applications can use to represent the shape of the product.
      /// A product may be defined without representation, and then have a representation allocated 
      /// later, as part of a later design stage.
      /// </summary>
      [IfcEntityProperty]
      public IfcProductRepresentation Representation { get; set; }

      IIfcProductRepresentation IIfcProduct.GetRepresentation()
      {
         return Representation;
      }

      IIfcObjectPlacement IIfcProduct.GetObjectPlacement()
      {
         return ObjectPlacement;
      }

      ///<summary>
      /// Inverse Attribute - Reference to the referenced by relationship. 
      ///</summary>
      private Boolean IsReferencedBy(IfcRelAssignsToProduct v)
      {
         // INVERSE ATTRIBUTE DEFINED IN ENTITY
         if (v.RelatingProduct != null) return v.RelatingProduct.Equals (this);
         return false;
      }

      ///<summary>
      /// Inverse Attribute - Reference to the elements which are positioned relative to this element. 
      ///</summary>
      private Boolean PositionedRelativeTo(IfcRelPositions v)
      {
         // INVERSE ATTRIBUTE DEFINED IN ENTITY
         if (v.RelatedProducts != null) return v.RelatedProducts.Contains (this);
         return false;
      }

      ///<summary>
      /// Inverse Attribute - Reference to the relationship to the element which is referenced by this element.
      ///</summary>
      private Boolean ReferencedInStructures(IfcRelReferencedInSpatialStructure v)
      {
         // INVERSE ATTRIBUTE DEFINED IN ENTITY
         if (v.RelatedElements != null)
            return v.RelatedElements.Select(t => (object)t.Value).Contains(this);
         return false;
      }       
   } 
} 
