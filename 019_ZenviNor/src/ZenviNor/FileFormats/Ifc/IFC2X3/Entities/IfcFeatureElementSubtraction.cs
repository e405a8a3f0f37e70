using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
  /// <summary>
  /// Entity mapped from IfcFeatureElementSubtraction - The feature is a subtraction feature (e.g. creating openings) producing a void.
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  public abstract class IfcFeatureElementSubtraction : IfcFeatureElement
  {
    private bool IsVoidOfThis(IfcRelVoidsElement p) =>
      p.RelatedOpeningElement.Equals((object) this);
  }
}
