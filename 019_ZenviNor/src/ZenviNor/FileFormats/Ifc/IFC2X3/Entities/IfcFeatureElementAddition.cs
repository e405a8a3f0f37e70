using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
  /// <summary>
  /// Entity mapped from IfcFeatureElementAddition - The feature is an addition feature (e.g. cast on a projected part).
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  public abstract class IfcFeatureElementAddition : IfcFeatureElement
  {
    private bool IsProjectionOfThis(IfcRelProjectsElement p) =>
      p.RelatedFeatureElement.Equals((object) this);
  }
}
