  using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
  namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
  {
   [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisible(false)]
   public class IfcBuildingStorey2X3 : IfcSpatialStructureElement2X3
   {
    private IfcLengthMeasure2X3 elevation;
    [EntityAttribute]
    public IfcLengthMeasure2X3 Elevation
    {
     get {return elevation;}
     set {elevation = value;}
    }
   }
  }
