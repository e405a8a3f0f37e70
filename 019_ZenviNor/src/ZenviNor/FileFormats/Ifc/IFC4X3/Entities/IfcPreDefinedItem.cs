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
   /// This abstract super type encapsulates the concept of specifying pre-defined entity types of a certain predefined type. It allows for dedicated User Defined Type (UDT) implementations used to derive versions of objects to a set of referenced values. 
   /// </summary>
   [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
   public abstract class IfcPreDefinedItem : IfcPresentationItem, IIfcPreDefinedItem, IIfcNamedItem, IIfcEntity, IDrawingEntity
   {
      ///<summary>
      /// The name to be applied to all instances of UOF that are specified with this predefined type value.
      ///</summary>
      [IfcEntityProperty]
      public IfcLabel Name { get; set; }
   }
} 
