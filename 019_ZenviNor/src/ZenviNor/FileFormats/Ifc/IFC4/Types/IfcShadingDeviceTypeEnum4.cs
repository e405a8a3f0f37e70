using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// DEFINITION: Streamlined selection of pre-defined object types that includes a user-defined option.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcShadingDeviceTypeEnum4
    {
        JALOUSIE,
        SHUTTER,
        AWNING,
        USERDEFINED,
        NOTDEFINED

    }
}
