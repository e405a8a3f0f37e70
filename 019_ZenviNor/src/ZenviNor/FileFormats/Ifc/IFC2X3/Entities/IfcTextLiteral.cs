using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.InternalIFC;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  public class IfcTextLiteral : 
    IfcGeometricRepresentationItem,
    ITextLiteralSource,
    IGeometricRepresentationItem,
    IRepresentationItem,
    IIfcEntity,
    IDrawingEntity
  {
    private IfcPresentableText literal;
    private IfcAxis2Placement placement;
    private IfcTextPath? path;

    [IfcAttributes]
    public IfcPresentableText Literal
    {
      get => this.literal;
      set => this.literal = value;
    }

    [IfcAttributes]
    public IfcAxis2Placement Placement
    {
      get => this.placement;
      set => this.placement = value;
    }

    [IfcAttributes]
    public IfcTextPath? Path
    {
      get => this.path;
      set => this.path = value;
    }

    string ITextLiteralSource.GetLiteralText() => this.Literal.Value;

    IfcSelect ITextLiteralSource.GetPlacement() => this.Placement;
  }
}
