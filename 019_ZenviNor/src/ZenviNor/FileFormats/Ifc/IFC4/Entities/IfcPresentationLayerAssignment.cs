using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.Exceptions;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IO;
using ZenviNor.FileFormats.Ifc.Reflection;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
   ///<summary>
   /// The assignment of geometric items to one or several presentation layers.
   ///</summary>
   [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
   public class IfcPresentationLayerAssignment : IfcEntityBase, IIfcPresentationLayerAssignment, IIfcEntity, IDrawingEntity {
      string IIfcPresentationLayerAssignment.GetLayerName() => Name == null ? (string)null : Name.Value;
      IfcCollection<IIfcSelect> IIfcPresentationLayerAssignment.GetAssignedItems() => AssignedItems.Select<IIfcSelect>(a => a);

      ///<summary>
      /// The name under which the presentation layer is identified. Usually this name is taken from a presentation layer
      /// standard or from a layering methodology.
      ///</summary>
      [IfcPersistentPropertyAttribute]
      public IfcLabel Name { get => name;  set { name = value; } }

      private IfcLabel name;
      private IfcText description;
      private IfcCollection<IfcLayeredItem> assignedItems;
      private IfcIdentifier identifier;
      ///<summary>
      /// Description of the layer.
      ///</summary>
      [IfcPersistentPropertyAttribute]
      public IfcText Description { get => description;  set { description = value; } }

      ///<summary>
      /// Items assigned to presentation layers. The same item can be assigned
      /// to several layers.
      ///</summary>
      [IfcPersistentPropertyAttribute]
      [EntityExpressTypeAttribute(ItemType = typeof(IfcLayeredItem))]
      public IfcCollection<IfcLayeredItem> AssignedItems { get => assignedItems;  set { assignedItems = value; } }

      [IfcPersistentPropertyAttribute]
      public IfcIdentifier Identifier { get => identifier;  set { identifier = value; } }

   }
}
