using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// DEFINITION: The actual type associated with the type of curve like structural members.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcStructuralCurveMemberTypeEnum4
    {
        RIGID_JOINED_MEMBER,
        PIN_JOINED_MEMBER,
        CABLE,
        TENSION_MEMBER,
        COMPRESSION_MEMBER,
        USERDEFINED,
        NOTDEFINED
    }
}
