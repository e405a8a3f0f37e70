  using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
  namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
  {
   [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisible(false)]
   public class IfcBoundaryNodeCondition2X3 : IfcBoundaryCondition2X3
   {
    private IfcLinearStiffnessMeasure2X3 linearStiffnessX;
    private IfcLinearStiffnessMeasure2X3 linearStiffnessY;
    private IfcLinearStiffnessMeasure2X3 linearStiffnessZ;
    private IfcRotationalStiffnessMeasure2X3 rotationalStiffnessX;
    private IfcRotationalStiffnessMeasure2X3 rotationalStiffnessY;
    private IfcRotationalStiffnessMeasure2X3 rotationalStiffnessZ;
    [EntityAttribute]
    public IfcLinearStiffnessMeasure2X3 LinearStiffnessX
    {
     get {return linearStiffnessX;}
     set {linearStiffnessX = value;}
    }
    [EntityAttribute]
    public IfcLinearStiffnessMeasure2X3 LinearStiffnessY
    {
     get {return linearStiffnessY;}
     set {linearStiffnessY = value;}
    }
    [EntityAttribute]
    public IfcLinearStiffnessMeasure2X3 LinearStiffnessZ
    {
     get {return linearStiffnessZ;}
     set {linearStiffnessZ = value;}
    }
    [EntityAttribute]
    public IfcRotationalStiffnessMeasure2X3 RotationalStiffnessX
    {
     get {return rotationalStiffnessX;}
     set {rotationalStiffnessX = value;}
    }
    [EntityAttribute]
    public IfcRotationalStiffnessMeasure2X3 RotationalStiffnessY
    {
     get {return rotationalStiffnessY;}
     set {rotationalStiffnessY = value;}
    }
    [EntityAttribute]
    public IfcRotationalStiffnessMeasure2X3 RotationalStiffnessZ
    {
     get {return rotationalStiffnessZ;}
     set {rotationalStiffnessZ = value;}
    }
   }
  }
