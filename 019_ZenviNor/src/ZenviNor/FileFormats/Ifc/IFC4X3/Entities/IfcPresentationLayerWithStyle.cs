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
   /// <para>This extended layer assignment includes presentational layer assignment properties, that can be used for viewing purpose in application software. Following attributes are added to the super type: </para> 
   /// <list type="bullet">
   /// <item> LayerOn, indicates whether the layer is set visible (or currently being visualized)</item>
   /// <item> LayerFrozen, indicates whether the layer is currently search-able, modifyable and editable</item>
   /// <item> LayerBlocked, indicates whether the layer is currently blocked.</item> 
   /// </list>
   /// </summary>
   /// SeeAlso http://www.steptools.com/support/stdev_docs/ifcbim/part2/e404.html#e525ee2c0ab08190dde3f311a87a82c06
   [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
   public class IfcPresentationLayerWithStyle : IfcPresentationLayerAssignment
   {
      ///<summary>
      ///  Flag whether the visibility of items that are assigned to this layer is set to visible or to invisible: 
      ///  <para>TRUE => visible (or .T.), FALSE=> invisible (or .F.)</para>
      ///</summary>
      [IfcEntityProperty]
      public IfcLogical LayerOn { get; set; }

      ///<summary>
      /// Flag whether items that are assigned to this layer can be modified or not (which is skipped / subject to read-only).
      ///</summary>
      [IfcEntityProperty]
      public IfcLogical LayerFrozen { get; set; }

      ///<summary>
      ///  Flag whether items that are assigned to this layer are to be selected (or such operation is blocked/ inhibited).
      ///</summary>
      [IfcEntityProperty]
      public IfcLogical LayerBlocked { get; set; }

      ///<summary>
      ///  Style applicable for all items associated with this layer (for each of the types of style supported, only one of the indicated styles may be referenced).
      ///</summary>
      [IfcEntityProperty]
      [IfcCollectionItem(ItemType = typeof(IfcPresentationStyle))]
      public IfcCollection<IfcPresentationStyle> LayerStyles { get; set; }
   }
} 
