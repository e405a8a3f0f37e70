using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcRoofTypeEnum4X3
    {
        BARREL_ROOF,
        BUTTERFLY_ROOF,
        DOME_ROOF,
        FLAT_ROOF,
        FREEFORM,
        GABLE_ROOF,
        GAMBREL_ROOF,
        HIPPED_GABLE_ROOF,
        HIP_ROOF,
        MANSARD_ROOF,
        PAVILION_ROOF,
        RAINBOW_ROOF,
        SHED_ROOF,
        USERDEFINED,
        NOTDEFINED
    }
}
