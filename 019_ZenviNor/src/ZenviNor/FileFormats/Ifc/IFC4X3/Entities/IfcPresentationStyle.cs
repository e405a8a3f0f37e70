using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.DataTypes;
using ZenviNor.FileFormats.Ifc.DynamicUtilities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.DynamicUtilities.ExpandoExtensions;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
   ///<summary>
   /// Many of the presentation entities supply just a subset of the total capability of such presentation settings, in order to allow a customized presentation.
   /// <para><c>OQL_FWD = "where NOT EXISTS(SELF\IfcPresentationStyle.Name);" </c></para>
   ///</summary>
   [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
   public abstract class IfcPresentationStyle : IfcEntityBase, IIfcPresentationStyle, IIfcEntity, IDrawingEntity
   {

      ///<summary>
      ///  The name of the presentation style (if provided) is the correct (external) word or phrase by which the named level can be referred. 
      ///</summary>
      [IfcEntityProperty]
      public IfcLabel Name { get; set; }      
   }
} 
