using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
  /// <summary>
  /// Entity <b>IfcSweptSurface</b> ABSTRACT SUPERTYPE OF (ONEOF (IfcSurfaceOfLinearExtrusion ,IfcSurfaceOfRevolution)) SUBTYPE OF IfcSurface;
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [ComVisible(false)]
  public abstract class IfcSweptSurface4 : IfcSurface4
  {

    #region Public Properties

    /// <summary>
    /// SweptCurve : IfcProfileDef;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcProfileDef4"/>
    /// </summary>
    [EntityAttribute]
    public IfcProfileDef4 SweptCurve { get; set; }

    /// <summary>
    /// Position   : OPTIONAL IfcAxis2Placement3D;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAxis2Placement3D4"/>
    /// </summary>
    [EntityAttribute]
    public IfcAxis2Placement3D4 Position { get; set; }
    #endregion
  }
}
