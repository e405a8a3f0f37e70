using Rt = ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
 using Rt = ZenviNor.FileFormats.Ifc.IFC4.Types;
 [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
 [System.Runtime.InteropServices.ComVisible(false)]
 public class IfcBSplineSurfaceWithKnots4: IfcBSplineSurface4
 {
   private IfcCollection<Rt::IfcInteger4> uMultiplicities;
   private IfcCollection<Rt::IfcInteger4> vMultiplicities;
   private IfcCollection<Rt::IfcParameterValue4> uKnots;
   private IfcCollection<Rt::IfcParameterValue4> vKnots;
   private Rt::IfcKnotType4? knotSpec;
   [EntityAttribute]
   [TypeReference(TargetType = typeof(Rt::IfcInteger4))]
   public IfcCollection<Rt::IfcInteger4> UMultiplicities
   {
    get
    {
     return this.uMultiplicities;
    }

    set
    {
     this.uMultiplicities = value;
    }
   }
   [EntityAttribute]
   [TypeReference(TargetType = typeof(Rt::IfcInteger4))]
   public IfcCollection<Rt::IfcInteger4> VMultiplicities
   {
    get
    {
     return this.vMultiplicities;
    }

    set
    {
     this.vMultiplicities = value;
    }
   }
   [EntityAttribute]
   [TypeReference(TargetType = typeof(Rt::IfcParameterValue4))]
   public IfcCollection<Rt::IfcParameterValue4> UKnots
   {
    get
    {
     return this.uKnots;
    }

    set
    {
     this.uKnots = value;
    }
   }
   [EntityAttribute]
   [TypeReference(TargetType = typeof(Rt::IfcParameterValue4))]
   public IfcCollection<Rt::IfcParameterValue4> VKnots
   {
    get
    {
     return this.vKnots;
    }

    set
    {
     this.vKnots = value;
    }
   }
   [EntityAttribute]
   public Rt::IfcKnotType4? KnotSpec
   {
    get
    {
     return this.knotSpec;
    }

    set
    {
     this.knotSpec = value;
    }
   }
 }

}
