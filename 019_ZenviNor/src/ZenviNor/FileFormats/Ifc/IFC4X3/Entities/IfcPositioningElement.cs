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
   /// The IfcPositioningElement encapsulates the concept for a general locating element within a building model.
   /// Definition from IAI: This element is used as a local placement for the positioning of other products, it is not 
   /// directly part of the spatial structure. The only known use is as a position for a product layout. It has normally 
   /// no shape representation and is positioned relative to the spatial structure element it is part of.
   /// HISTORY: New class in IFC2x2 IFC2x Edition 3 (ADD2).
   /// </summary>
   [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
   public abstract class IfcPositioningElement : IfcProduct
   {
      ///<summary>
      /// Inverse Attribute - If exists, refers to the containment relationship for the storey.          
      ///</summary> 
      private Boolean IsWithinStorey(IfcRelContainedInSpatialStructure v)
      {
         // INVERSE ATTRIBUTE DEFINED IN ENTITY
         if (v.RelatedElements != null) return v.RelatedElements.Contains (this);
         return false;
      }

      ///<summary>
      /// Inverse Attribute - Reference to positioning elements being positioned relative to this positioning element.
      ///</summary> 
      private Boolean PositionedRelativeTo(IfcRelPositions v)
      {
         // INVERSE ATTRIBUTE DEFINED IN ENTITY
         if (v.RelatingPositioningElement != null) return v.RelatingPositioningElement.Equals (this);
         return false;
      }
   }

} 
