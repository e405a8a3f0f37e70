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
   /// An IfcPresentationLayerAssignment denotes a group of shape representation items, that are considered to belong to the same layer.
   ///<list type="bullet"> 
   ///<item> It may also allow to associate an IfcPresentationStyle with the items on the layer.</item> 
   ///<item> If no layer style is assigned, the style is derived from the context (which applies in most cases).</item> 
   ///<item> The layer assignment can be used for export (e.g. DXF, or HPGL) or filtering on layer basis. </item>
   ///</list>
   /// HISTORY: New entity in IFC Release 2x.
   /// </summary>
   [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
   public class IfcPresentationLayerAssignment : IfcEntityBase, IIfcLayerAssignment, IIfcEntity, IDrawingEntity 
   {
      ///<summary>
      ///  The name of the layer, as defined by the exporting application.
      ///</summary>             
      [IfcEntityProperty]
      public IfcLabel Name { get; set; }

      ///<summary>
      /// Contains further information about this layer.       
      ///</summary>
      [IfcEntityProperty]
      public IfcText Description { get; set; }

      ///<summary>
      ///  The list of the representation items which are assigned to this layer. 
      ///</summary>
      [IfcEntityProperty]
      [IfcCollectionItem(ItemType = typeof(IfcLayeredItem))]
      public IfcCollection<IfcLayeredItem> AssignedItems { get; set; }


      /// <summary>
      /// Value that can serve as a code (visible representation) for this layer (typically short, but not necessarily).
      /// </summary>
      [IfcEntityProperty]
      public IfcIdentifier Identifier { get; set; }

      string IIfcLayerAssignment.GetLayerName()
      {
         return Name?.Value;
      }

      IfcCollection<IIfcSelect> IIfcLayerAssignment.GetAssignedItems()
      {
         return AssignedItems.Select(a => (IIfcSelect)a);
      }
   }
} 
