using Rt = ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
 using Rt = ZenviNor.FileFormats.Ifc.IFC4.Types;
 [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
 [System.Runtime.InteropServices.ComVisible(false)]
 public class IfcBoundaryEdgeCondition4: IfcBoundaryCondition4
 {
   private Rt::IfcModulusOfTranslationalSubgradeReactionSelect4 translationalStiffnessByLengthX;
   private Rt::IfcModulusOfTranslationalSubgradeReactionSelect4 translationalStiffnessByLengthY;
   private Rt::IfcModulusOfTranslationalSubgradeReactionSelect4 translationalStiffnessByLengthZ;
   private Rt::IfcModulusOfRotationalSubgradeReactionSelect4 rotationalStiffnessByLengthX;
   private Rt::IfcModulusOfRotationalSubgradeReactionSelect4 rotationalStiffnessByLengthY;
   private Rt::IfcModulusOfRotationalSubgradeReactionSelect4 rotationalStiffnessByLengthZ;
   [EntityAttribute]
   public Rt::IfcModulusOfTranslationalSubgradeReactionSelect4 TranslationalStiffnessByLengthX
   {
    get
    {
     return this.translationalStiffnessByLengthX;
    }

    set
    {
     this.translationalStiffnessByLengthX = value;
    }
   }
   [EntityAttribute]
   public Rt::IfcModulusOfTranslationalSubgradeReactionSelect4 TranslationalStiffnessByLengthY
   {
    get
    {
     return this.translationalStiffnessByLengthY;
    }

    set
    {
     this.translationalStiffnessByLengthY = value;
    }
   }
   [EntityAttribute]
   public Rt::IfcModulusOfTranslationalSubgradeReactionSelect4 TranslationalStiffnessByLengthZ
   {
    get
    {
     return this.translationalStiffnessByLengthZ;
    }

    set
    {
     this.translationalStiffnessByLengthZ = value;
    }
   }
   [EntityAttribute]
   public Rt::IfcModulusOfRotationalSubgradeReactionSelect4 RotationalStiffnessByLengthX
   {
    get
    {
     return this.rotationalStiffnessByLengthX;
    }

    set
    {
     this.rotationalStiffnessByLengthX = value;
    }
   }
   [EntityAttribute]
   public Rt::IfcModulusOfRotationalSubgradeReactionSelect4 RotationalStiffnessByLengthY
   {
    get
    {
     return this.rotationalStiffnessByLengthY;
    }

    set
    {
     this.rotationalStiffnessByLengthY = value;
    }
   }
   [EntityAttribute]
   public Rt::IfcModulusOfRotationalSubgradeReactionSelect4 RotationalStiffnessByLengthZ
   {
    get
    {
     return this.rotationalStiffnessByLengthZ;
    }

    set
    {
     this.rotationalStiffnessByLengthZ = value;
    }
   }
 }

}
