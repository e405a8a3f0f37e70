using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcSpatialZoneTypeEnum4X3
    {
        CONSTRUCTION,
        FIRESAFETY,
        INTERFERENCE,
        LIGHTING,
        OCCUPANCY,
        RESERVATION,
        SECURITY,
        THERMAL,
        TRANSPORT,
        VENTILATION,
        USERDEFINED,
        NOTDEFINED
    }
}
