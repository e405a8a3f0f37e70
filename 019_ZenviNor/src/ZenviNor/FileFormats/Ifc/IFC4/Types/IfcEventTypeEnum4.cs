namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

/// <summary>Specifies the type for an event.</summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public enum IfcEventTypeEnum4
{
    STARTEVENT,
    ENDEVENT,
    INTERMEDIATEEVENT,
    USERDEFINED,
    NOTDEFINED
}
