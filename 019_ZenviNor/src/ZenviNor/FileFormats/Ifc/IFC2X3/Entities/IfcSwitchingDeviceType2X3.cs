using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [ComVisible(false)]
  public class IfcSwitchingDeviceType2X3 : IfcFlowControllerType2X3
  {
    private IfcSwitchingDeviceTypeEnum2X3? predefinedType;

    [EntityAttribute]
    public IfcSwitchingDeviceTypeEnum2X3? PredefinedType
    {
      get
      {
        return this.predefinedType;
      }
      set => this.predefinedType = value;
    }
  }
}
