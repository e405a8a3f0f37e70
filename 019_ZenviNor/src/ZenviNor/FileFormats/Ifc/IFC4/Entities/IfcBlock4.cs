using Rt = ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
 using Rt = ZenviNor.FileFormats.Ifc.IFC4.Types;
 [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
 [System.Runtime.InteropServices.ComVisible(false)]
 public class IfcBlock4: IfcCsgPrimitive3D4, IIfcBoundedCurve, IIfcEntityWithRepresentation, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
 {
   private Rt::IfcPositiveLengthMeasure4 xLength;
   private Rt::IfcPositiveLengthMeasure4 yLength;
   private Rt::IfcPositiveLengthMeasure4 zLength;
   double IIfcBoundedCurve.GetLength()
   {
    return this.XLength.Value.Value;
   }

   double IIfcBoundedCurve.GetRadius()
   {
    return this.YLength.Value.Value;
   }

   double IIfcBoundedCurve.GetStartAngle()
   {
    return this.ZLength.Value.Value;
   }

   [EntityAttribute]
   public Rt::IfcPositiveLengthMeasure4 XLength
   {
    get
    {
     return this.xLength;
    }

    set
    {
     this.xLength = value;
    }
   }
   [EntityAttribute]
   public Rt::IfcPositiveLengthMeasure4 YLength
   {
    get
    {
     return this.yLength;
    }

    set
    {
     this.yLength = value;
    }
   }
   [EntityAttribute]
   public Rt::IfcPositiveLengthMeasure4 ZLength
   {
    get
    {
     return this.zLength;
    }

    set
    {
     this.zLength = value;
    }
   }
 }

}
