using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.InternalIFC;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  public class IfcTerminatorSymbol : IfcAnnotationSymbolOccurrence
  {
    private IfcAnnotationCurveOccurrence annotatedCurve;

    [IfcAttributes]
    public IfcAnnotationCurveOccurrence AnnotatedCurve
    {
      get => this.annotatedCurve;
      set => this.annotatedCurve = value;
    }
  }
}
