using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
  /// <summary>
  /// Entity <b>IfcSurfaceStyleShading</b> SUBTYPE OF IfcPresentationItem;
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [ComVisible(false)]
  public class IfcSurfaceStyleShading4 : IfcPresentationItem4
  {

    #region Public Properties

    /// <summary>
    /// SurfaceColour : IfcColourRgb;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcColourRgb4"/>
    /// </summary>
    [EntityAttribute]
    public IfcColourRgb4 SurfaceColour { get; set; }

    /// <summary>
    /// Transparency  : OPTIONAL IfcNormalisedRatioMeasure;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNormalisedRatioMeasure4"/>
    /// </summary>
    [EntityAttribute]
    public IfcNormalisedRatioMeasure4 Transparency { get; set; }
    #endregion
  }
}
