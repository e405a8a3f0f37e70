using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
  [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [System.Runtime.InteropServices.ComVisible(false)]
  public class IfcRigidOperation4X3 : IfcCoordinateOperation4X3
  {
    private IfcMeasureValue4X3 firstCoordinate;
    private IfcMeasureValue4X3 secondCoordinate;
    private IfcLengthMeasure4X3 height;

    [EntityAttribute]
    public IfcMeasureValue4X3 FirstCoordinate
    {
      get => this.firstCoordinate;
      set => this.firstCoordinate = value;
    }

    [EntityAttribute]
    public IfcMeasureValue4X3 SecondCoordinate
    {
      get => this.secondCoordinate;
      set => this.secondCoordinate = value;
    }

    [EntityAttribute]
    public IfcLengthMeasure4X3 Height
    {
      get => this.height;
      set => this.height = value;
    }
  }
}
