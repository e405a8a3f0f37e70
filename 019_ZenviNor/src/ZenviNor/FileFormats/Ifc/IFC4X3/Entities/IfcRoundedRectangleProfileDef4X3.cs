using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
  [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [System.Runtime.InteropServices.ComVisible(false)]
  public class IfcRoundedRectangleProfileDef4X3 : IfcRectangleProfileDef4X3
  {
    private IfcPositiveLengthMeasure4X3 roundingRadius;

    [EntityAttribute]
    public IfcPositiveLengthMeasure4X3 RoundingRadius
    {
      get => this.roundingRadius;
      set => this.roundingRadius = value;
    }
  }
}
