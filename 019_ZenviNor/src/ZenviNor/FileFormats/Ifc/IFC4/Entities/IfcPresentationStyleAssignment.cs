using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.Exceptions;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IO;
using ZenviNor.FileFormats.Ifc.Reflection;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
   ///<summary>
   /// A list of presentation styles that are grouped together and that form a composite presentation style.
   ///</summary>
   [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
   public class IfcPresentationStyleAssignment : IfcEntityBase, IIfcPresentationStyleAssignment, IIfcEntity, IDrawingEntity {
      private IfcCollection<IfcPresentationStyleSelect> styles;
      IfcCollection<IfcSelect> IIfcPresentationStyleAssignment.GetStyles() => Styles.Select<IfcSelect>(a => a);

      /// <summary>
      /// Presentation Styles that are grouped to the style assignment. This list shall not be empty.
      /// </summary>
      [IfcPersistentPropertyAttribute]
      [EntityExpressTypeAttribute(ItemType = typeof(IfcPresentationStyleSelect))]
      public IfcCollection<IfcPresentationStyleSelect> Styles { get => styles;  set { styles = value; } }

   }
}
