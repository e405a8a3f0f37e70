using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
  /// <summary>
  /// Entity <b>IfcSurfaceStyleWithTextures</b> SUBTYPE OF IfcPresentationItem;
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [ComVisible(false)]
  public class IfcSurfaceStyleWithTextures4 : IfcPresentationItem4
  {

    #region Public Properties

    /// <summary>
    /// Textures : LIST [1:?] OF IfcSurfaceTexture;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcSurfaceTexture4"/>
    /// </summary>
    [EntityAttribute]
    [TypeReference(TargetType = typeof(IfcSurfaceTexture4))]
    public IfcCollection<IfcSurfaceTexture4> Textures { get; set; }
    #endregion
  }
}
