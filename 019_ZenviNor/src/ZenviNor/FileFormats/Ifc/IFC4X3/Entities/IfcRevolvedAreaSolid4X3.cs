using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
  [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [System.Runtime.InteropServices.ComVisible(false)]
  public class IfcRevolvedAreaSolid4X3 : IfcSweptAreaSolid4X3
  {
    private IfcAxis1Placement4X3 axis;
    private IfcPlaneAngleMeasure4X3 angle;

    [EntityAttribute]
    public IfcAxis1Placement4X3 Axis
    {
      get => this.axis;
      set => this.axis = value;
    }

    [EntityAttribute]
    public IfcPlaneAngleMeasure4X3 Angle
    {
      get => this.angle;
      set => this.angle = value;
    }
  }
}
