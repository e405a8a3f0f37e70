using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.InternalIFC;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  public class IfcTextLiteralWithExtent : 
    IfcTextLiteral,
    ITextLiteralWithExtentSource,
    ITextLiteralSource,
    IGeometricRepresentationItem,
    IRepresentationItem,
    IIfcEntity,
    IDrawingEntity
  {
    private IfcPlanarExtent extent;
    private IfcBoxAlignment boxAlignment;

    [IfcAttributes]
    public IfcPlanarExtent Extent
    {
      get => this.extent;
      set => this.extent = value;
    }

    [IfcAttributes]
    public IfcBoxAlignment BoxAlignment
    {
      get => this.boxAlignment;
      set => this.boxAlignment = value;
    }

    IPlanarExtentSource ITextLiteralWithExtentSource.GetExtent() => this.Extent;

    string ITextLiteralWithExtentSource.GetBoxAlignmentText() => this.BoxAlignment.Value.Value;
  }
}
