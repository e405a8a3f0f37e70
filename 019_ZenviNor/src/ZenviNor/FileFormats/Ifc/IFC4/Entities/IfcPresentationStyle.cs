using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.Exceptions;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IO;
using ZenviNor.FileFormats.Ifc.Reflection;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
   ///<summary>
   /// Presentation style is the generalization of curve, fill area, surface and text styles.
   ///</summary>
   [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
   public abstract class IfcPresentationStyle : IfcEntityBase, IIfcPresentationStyle, IIfcEntity, IDrawingEntity {
      ///<summary>
      /// Name of the presentation style.
      ///</summary>
      [IfcPersistentPropertyAttribute]
      public IfcLabel Name { get => name;  set { name = value; } }

      private IfcLabel name;
   }
}
