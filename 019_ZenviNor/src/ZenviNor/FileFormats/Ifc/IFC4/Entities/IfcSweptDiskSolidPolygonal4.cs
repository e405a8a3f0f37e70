using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
  /// <summary>
  /// Entity <b>IfcSweptDiskSolidPolygonal</b> SUBTYPE OF IfcSweptDiskSolid;
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [ComVisible(false)]
  public class IfcSweptDiskSolidPolygonal4 : IfcSweptDiskSolid4
  {

    #region Public Properties

    /// <summary>
    /// FilletRadius : OPTIONAL IfcPositiveLengthMeasure;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4"/>
    /// </summary>
    [EntityAttribute]
    public IfcPositiveLengthMeasure4 FilletRadius { get; set; }
    #endregion
  }
}
