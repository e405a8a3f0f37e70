using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// DEFINITION: This indicates the type of task.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcTaskTypeEnum4
    {
        ATTENDANCE,
        CONSTRUCTION,
        DEMOLITION,
        DISMANTLE,
        DISPOSAL,
        INSTALLATION,
        LOGISTIC,
        MAINTENANCE,
        MOVE,
        OPERATION,
        REMOVAL,
        RENOVATION,
        USERDEFINED,
        NOTDEFINED
    }
}
