using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcSIPrefix4X3
    {
        ATTO,
        CENTI,
        DECA,
        DECI,
        EXA,
        FEMTO,
        GIGA,
        HECTO,
        KILO,
        MEGA,
        MICRO,
        MILLI,
        NANO,
        PETA,
        PICO,
        TERA
    }
}
