using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
  [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [System.Runtime.InteropServices.ComVisible(false)]
  public class IfcRightCircularCone4X3 : 
    IfcCsgPrimitive3D4X3,
    IOffsetSpan,
    IIfcEntityWithRepresentation,
    IGeometricItem,
    IIfcCollectionOwner,
    IIfcEntity,
    IDrawingEntity
  {
    private IfcPositiveLengthMeasure4X3 height;
    private IfcPositiveLengthMeasure4X3 bottomRadius;

    double IOffsetSpan.GetDX() => this.BottomRadius.Value.Value;

    double IOffsetSpan.GetDY() => this.Height.Value.Value;

    [EntityAttribute]
    public IfcPositiveLengthMeasure4X3 Height
    {
      get => this.height;
      set => this.height = value;
    }

    [EntityAttribute]
    public IfcPositiveLengthMeasure4X3 BottomRadius
    {
      get => this.bottomRadius;
      set => this.bottomRadius = value;
    }
  }
}
