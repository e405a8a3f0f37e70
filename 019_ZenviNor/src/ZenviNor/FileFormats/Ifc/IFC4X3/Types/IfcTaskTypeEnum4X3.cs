using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcTaskTypeEnum4X3
    {
        ADJUSTMENT,
        ATTENDANCE,
        CALIBRATION,
        CONSTRUCTION,
        DEMOLITION,
        DISMANTLE,
        DISPOSAL,
        EMERGENCY,
        INSPECTION,
        INSTALLATION,
        LOGISTIC,
        MAINTENANCE,
        MOVE,
        OPERATION,
        REMOVAL,
        RENOVATION,
        SAFETY,
        SHUTDOWN,
        STARTUP,
        TESTING,
        TROUBLESHOOTING,
        USERDEFINED,
        NOTDEFINED
    }
}
