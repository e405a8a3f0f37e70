using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcSwitchingDeviceTypeEnum4X3
    {
        CONTACTOR,
        DIMMERSWITCH,
        EMERGENCYSTOP,
        KEYPAD,
        MOMENTARYSWITCH,
        RELAY,
        SELECTORSWITCH,
        STARTER,
        START_AND_STOP_EQUIPMENT,
        SWITCHDISCONNECTOR,
        TOGGLESWITCH,
        USERDEFINED,
        NOTDEFINED
    }
}
