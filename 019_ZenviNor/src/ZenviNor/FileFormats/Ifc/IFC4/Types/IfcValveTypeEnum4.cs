using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// DEFINITION: Streamlined selection of pre-defined object types that includes a user-defined option.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcValveTypeEnum4
    {
        AIRRELEASE,
        ANTIVACUUM,
        CHANGEOVER,
        CHECK,
        COMMISSIONING,
        DIVERTING,
        DRAWOFFCOCK,
        DOUBLECHECK,
        DOUBLEREGULATING,
        FAUCET,
        FLUSHING,
        GASCOCK,
        GASTAP,
        ISOLATING,
        MIXING,
        PRESSUREREDUCING,
        PRESSURERELIEF,
        REGULATING,
        SAFETYCUTOFF,
        STEAMTRAP,
        STOPCOCK,
        USERDEFINED,
        NOTDEFINED

    }
}
