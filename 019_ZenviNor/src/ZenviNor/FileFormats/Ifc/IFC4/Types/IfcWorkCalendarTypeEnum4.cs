using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// DEFINITION: This is an enumeration defining the two different categories of work time.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcWorkCalendarTypeEnum4
    {
        FIRSTSHIFT,
        SECONDSHIFT,
        THIRDSHIFT,
        USERDEFINED,
        NOTDEFINED
    }
}
