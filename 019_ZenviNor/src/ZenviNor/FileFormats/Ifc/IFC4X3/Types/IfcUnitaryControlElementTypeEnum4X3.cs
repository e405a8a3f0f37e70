using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcUnitaryControlElementTypeEnum4X3
    {
        ALARMPANEL,
        BASESTATIONCONTROLLER,
        COMBINED,
        CONTROLPANEL,
        GASDETECTIONPANEL,
        HUMIDISTAT,
        INDICATORPANEL,
        MIMICPANEL,
        THERMOSTAT,
        WEATHERSTATION,
        USERDEFINED,
        NOTDEFINED
    }
}
