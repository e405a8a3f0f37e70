using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
  /// <summary>
  /// Entity <b>IfcSurfaceTexture</b> ABSTRACT SUPERTYPE OF (ONEOF (IfcBlobTexture , IfcImageTexture , IfcPixelTexture));
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [ComVisible(false)]
  public abstract class IfcSurfaceTexture4 : IfcPresentationItem4
  {

    #region Public Properties

    /// <summary>
    /// RepeatS                  : BOOLEAN;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBoolean4"/>
    /// </summary>
    [EntityAttribute]
    public IfcBoolean4 RepeatS { get; set; }

    /// <summary>
    /// RepeatT                  : BOOLEAN;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBoolean4"/>
    /// </summary>
    [EntityAttribute]
    public IfcBoolean4 RepeatT { get; set; }

    /// <summary>
    /// Mode                     : OPTIONAL IfcIdentifier;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier4"/>
    /// </summary>
    [EntityAttribute]
    public IfcIdentifier4 Mode { get; set; }

    /// <summary>
    /// TextureTransform         : OPTIONAL IfcCartesianTransformationOperator2D;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCartesianTransformationOperator2D4"/>
    /// </summary>
    [EntityAttribute]
    public IfcCartesianTransformationOperator2D4 TextureTransform { get; set; }

    /// <summary>
    /// Parameter                : OPTIONAL LIST [1:?] OF IfcIdentifier;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier4"/>
    /// </summary>
    [EntityAttribute]
    [TypeReference(TargetType = typeof(IfcIdentifier4))]
    public IfcCollection<IfcIdentifier4> Parameter { get; set; }
    #endregion

    #region Inverse Property Finder Methods
    /// <summary>
    /// Checks whether this texture is one of the maps of the given texture coordinate.
    /// </summary>
    /// <returns></returns>
    private bool WR1(IfcTextureCoordinate4 self)
    {
      return self.Maps != null && self.Maps.Contains(this);
    }

    /// <summary>
    /// Checks whether this texture is one of the textures of the given surface style.
    /// </summary>
    /// <returns></returns>
    private bool WR1(IfcSurfaceStyleWithTextures4 self)
    {
      return self.Textures != null && self.Textures.Contains(this);
    }

    #endregion
  }
}
