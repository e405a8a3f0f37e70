using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
  /// <summary>
  /// Entity <b>IfcSwitchingDevice</b> SUBTYPE OF IfcFlowController;
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [ComVisible(false)]
  public class IfcSwitchingDevice4 : IfcFlowController4
  {

    #region Public Properties

    /// <summary>
    /// PredefinedType : OPTIONAL IfcSwitchingDeviceTypeEnum;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSwitchingDeviceTypeEnum4"/>
    /// </summary>
    [EntityAttribute]
    public IfcSwitchingDeviceTypeEnum4? PredefinedType { get; set; }
    #endregion
  }
}
