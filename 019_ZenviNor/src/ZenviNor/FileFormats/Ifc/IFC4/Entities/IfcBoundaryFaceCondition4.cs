using Rt = ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
 using Rt = ZenviNor.FileFormats.Ifc.IFC4.Types;
 [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
 [System.Runtime.InteropServices.ComVisible(false)]
 public class IfcBoundaryFaceCondition4: IfcBoundaryCondition4
 {
   private Rt::IfcModulusOfSubgradeReactionSelect4 translationalStiffnessByAreaX;
   private Rt::IfcModulusOfSubgradeReactionSelect4 translationalStiffnessByAreaY;
   private Rt::IfcModulusOfSubgradeReactionSelect4 translationalStiffnessByAreaZ;
   [EntityAttribute]
   public Rt::IfcModulusOfSubgradeReactionSelect4 TranslationalStiffnessByAreaX
   {
    get
    {
     return this.translationalStiffnessByAreaX;
    }

    set
    {
     this.translationalStiffnessByAreaX = value;
    }
   }
   [EntityAttribute]
   public Rt::IfcModulusOfSubgradeReactionSelect4 TranslationalStiffnessByAreaY
   {
    get
    {
     return this.translationalStiffnessByAreaY;
    }

    set
    {
     this.translationalStiffnessByAreaY = value;
    }
   }
   [EntityAttribute]
   public Rt::IfcModulusOfSubgradeReactionSelect4 TranslationalStiffnessByAreaZ
   {
    get
    {
     return this.translationalStiffnessByAreaZ;
    }

    set
    {
     this.translationalStiffnessByAreaZ = value;
    }
   }
 }

}
