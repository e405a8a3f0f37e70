using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcTrackElementTypeEnum4X3
    {
        BLOCKINGDEVICE,
        DERAILER,
        FROG,
        HALF_SET_OF_BLADES,
        SLEEPER,
        SPEEDREGULATOR,
        TRACKENDOFALIGNMENT,
        VEHICLESTOP,
        USERDEFINED,
        NOTDEFINED
    }
}
