using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.Exceptions;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IO;
using ZenviNor.FileFormats.Ifc.Reflection;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
   ///<summary>
   /// IfcPresentationLayerWithStyle subtypes IfcPresentationLayerAssignment with the ability to indicate also the visibility, 
   /// frozen state and if it is blocked.
   ///</summary>
   [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
   public class IfcPresentationLayerWithStyle : IfcPresentationLayerAssignment {
      private IfcLogical layerOn;
      private IfcLogical layerFrozen;
      private IfcLogical layerBlocked;
      private IfcCollection<IfcPresentationStyle> layerStyles;
      ///<summary>
      /// Whether the presentation layer is visible or not on (true = on).
      ///</summary>
      [IfcPersistentPropertyAttribute]
      public IfcLogical LayerOn { get => layerOn;  set { layerOn = value; } }

      ///<summary>
      /// Whether the presentation layer is frozen or not (true = frozen).
      ///</summary>
      [IfcPersistentPropertyAttribute]
      public IfcLogical LayerFrozen { get => layerFrozen;  set { layerFrozen = value; } }

      ///<summary>
      /// Whether the presentation layer is blocked or not (true = blocked).
      ///</summary>
      [IfcPersistentPropertyAttribute]
      public IfcLogical LayerBlocked { get => layerBlocked;  set { layerBlocked = value; } }

      ///<summary>
      /// A set of styles that are assigned to the layer.
      ///</summary>
      [IfcPersistentPropertyAttribute]
      [EntityExpressTypeAttribute(ItemType = typeof(IfcPresentationStyle))]
      public IfcCollection<IfcPresentationStyle> LayerStyles { get => layerStyles;  set { layerStyles = value; } }

   }
}
