using Rt = ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
 using Rt = ZenviNor.FileFormats.Ifc.IFC4.Types;
 [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
 [System.Runtime.InteropServices.ComVisible(false)]
 public class IfcBooleanResult4: IfcGeometricRepresentationItem4, IIfcPairSource, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
 {
   private Rt::IfcBooleanOperator4? booleanOperator;
   private Rt::IfcBooleanOperand4 firstOperand;
   private Rt::IfcBooleanOperand4 secondOperand;
   IIfcSelect IIfcPairSource.GetPrimary()
   {
    return this.FirstOperand;
   }

   IIfcSelect IIfcPairSource.GetSecondary()
   {
    return this.SecondOperand;
   }

   [EntityAttribute]
   public Rt::IfcBooleanOperator4? Operator
   {
    get
    {
     return this.booleanOperator;
    }

    set
    {
     this.booleanOperator = value;
    }
   }
   [EntityAttribute]
   public Rt::IfcBooleanOperand4 FirstOperand
   {
    get
    {
     return this.firstOperand;
    }

    set
    {
     this.firstOperand = value;
    }
   }
   [EntityAttribute]
   public Rt::IfcBooleanOperand4 SecondOperand
   {
    get
    {
     return this.secondOperand;
    }

    set
    {
     this.secondOperand = value;
    }
   }
 }

}
