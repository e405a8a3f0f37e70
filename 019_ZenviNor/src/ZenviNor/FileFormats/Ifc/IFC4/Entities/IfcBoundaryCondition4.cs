using Rt = ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
 using Rt = ZenviNor.FileFormats.Ifc.IFC4.Types;
 [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
 [System.Runtime.InteropServices.ComVisible(false)]
 public abstract class IfcBoundaryCondition4: IfcEntityBase
 {
   private Rt::IfcLabel4 name;
   [EntityAttribute]
   public Rt::IfcLabel4 Name
   {
    get
    {
     return this.name;
    }

    set
    {
     this.name = value;
    }
   }
 }

}
