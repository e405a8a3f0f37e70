using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcStructuralCurveMemberTypeEnum4X3
    {
        CABLE,
        COMPRESSION_MEMBER,
        PIN_JOINED_MEMBER,
        RIGID_JOINED_MEMBER,
        TENSION_MEMBER,
        USERDEFINED,
        NOTDEFINED
    }
}
