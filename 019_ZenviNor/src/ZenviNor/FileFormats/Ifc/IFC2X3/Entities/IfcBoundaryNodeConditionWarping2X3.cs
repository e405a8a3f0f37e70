  using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
  namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
  {
   [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisible(false)]
   public class IfcBoundaryNodeConditionWarping2X3 : IfcBoundaryNodeCondition2X3
   {
    private IfcWarpingMomentMeasure2X3 warpingStiffness;
    [EntityAttribute]
    public IfcWarpingMomentMeasure2X3 WarpingStiffness
    {
     get {return warpingStiffness;}
     set {warpingStiffness = value;}
    }
   }
  }
