using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// Enumeration type
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcWorkPlanTypeEnum4
    {
        ACTUAL,
        BASELINE,
        PLANNED,
        USERDEFINED,
        NOTDEFINED
    }
}
