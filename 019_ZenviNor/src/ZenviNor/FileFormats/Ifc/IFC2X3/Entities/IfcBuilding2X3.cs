  using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
  namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
  {
   [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisible(false)]
   public class IfcBuilding2X3 : IfcSpatialStructureElement2X3
   {
    private IfcLengthMeasure2X3 elevationOfRefHeight;
    private IfcLengthMeasure2X3 elevationOfTerrain;
    private IfcPostalAddress2X3 buildingAddress;
    [EntityAttribute]
    public IfcLengthMeasure2X3 ElevationOfRefHeight
    {
     get {return elevationOfRefHeight;}
     set {elevationOfRefHeight = value;}
    }
    [EntityAttribute]
    public IfcLengthMeasure2X3 ElevationOfTerrain
    {
     get {return elevationOfTerrain;}
     set {elevationOfTerrain = value;}
    }
    [EntityAttribute]
    public IfcPostalAddress2X3 BuildingAddress
    {
     get {return buildingAddress;}
     set {buildingAddress = value;}
    }
   }
  }
