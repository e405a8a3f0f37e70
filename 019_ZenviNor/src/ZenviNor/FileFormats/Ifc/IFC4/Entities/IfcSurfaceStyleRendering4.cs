using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
  /// <summary>
  /// Entity <b>IfcSurfaceStyleRendering</b> SUBTYPE OF IfcSurfaceStyleShading;
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [ComVisible(false)]
  public class IfcSurfaceStyleRendering4 : IfcSurfaceStyleShading4
  {

    #region Public Properties

    /// <summary>
    /// DiffuseColour      : IfcColourOrFactor;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcColourOrFactor4"/>
    /// </summary>
    [EntityAttribute]
    public IfcColourOrFactor4 DiffuseColour { get; set; }

    /// <summary>
    /// TransmissionColour : OPTIONAL IfcColourOrFactor;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcColourOrFactor4"/>
    /// </summary>
    [EntityAttribute]
    public IfcColourOrFactor4 TransmissionColour { get; set; }

    /// <summary>
    /// DiffuseTransmissionColour : OPTIONAL IfcColourOrFactor;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcColourOrFactor4"/>
    /// </summary>
    [EntityAttribute]
    public IfcColourOrFactor4 DiffuseTransmissionColour { get; set; }

    /// <summary>
    /// ReflectionColour   : OPTIONAL IfcColourOrFactor;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcColourOrFactor4"/>
    /// </summary>
    [EntityAttribute]
    public IfcColourOrFactor4 ReflectionColour { get; set; }

    /// <summary>
    /// SpecularColour     : OPTIONAL IfcColourOrFactor;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcColourOrFactor4"/>
    /// </summary>
    [EntityAttribute]
    public IfcColourOrFactor4 SpecularColour { get; set; }

    /// <summary>
    /// SpecularHighlight  : OPTIONAL IfcSpecularHighlightSelect;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSpecularHighlightSelect4"/>
    /// </summary>
    [EntityAttribute]
    public IfcSpecularHighlightSelect4 SpecularHighlight { get; set; }

    /// <summary>
    /// ReflectanceMethod  : IfcReflectanceMethodEnum;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcReflectanceMethodEnum4"/>
    /// </summary>
    [EntityAttribute]
    public IfcReflectanceMethodEnum4? ReflectanceMethod { get; set; }
    #endregion
  }
}
