using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.Exceptions;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IO;
using ZenviNor.FileFormats.Ifc.Reflection;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
   ///<summary>
   /// IfcPredefinedItem is the generalization of all pre-defined items types available within IFC.
   ///</summary>
   [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
   public abstract class IfcPreDefinedItem : IfcPresentationItem, IHasName, IIfcPresentationItem, IIfcEntity, IDrawingEntity {
      ///<summary>
      /// User defined name.
      ///</summary>
      [IfcPersistentPropertyAttribute]
      public IfcLabel Name { get => name;  set { name = value; } }

      private IfcLabel name;
   }
}
