using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// DEFINITION: The actual type associated with the type of surface like structural members.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcStructuralSurfaceMemberTypeEnum4
    {
        BENDING_ELEMENT,
        MEMBRANE_ELEMENT,
        SHELL,
        USERDEFINED,
        NOTDEFINED
    }
}
