using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// DEFINITION: Attribute indicating the nature of the sequence link to take place between two activities.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcSequenceEnum4
    {
        START_START,
        START_FINISH,
        FINISH_START,
        FINISH_FINISH,
        USERDEFINED,
        NOTDEFINED
    }
}
