using Rt = ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
 using Rt = ZenviNor.FileFormats.Ifc.IFC4.Types;
 [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
 [System.Runtime.InteropServices.ComVisible(false)]
 public class IfcBeamType4: IfcBuildingElementType4
 {
   private Rt::IfcBeamTypeEnum4? predefinedType;
   [EntityAttribute]
   public Rt::IfcBeamTypeEnum4? PredefinedType
   {
    get
    {
     return this.predefinedType;
    }

    set
    {
     this.predefinedType = value;
    }
   }
 }

}
