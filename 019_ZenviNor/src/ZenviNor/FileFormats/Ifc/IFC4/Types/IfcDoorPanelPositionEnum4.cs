namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

/// <summary>Describes the position of the door panels relative to the enclosing space.</summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public enum IfcDoorPanelPositionEnum4
{
    LEFT,
    MIDDLE,
    RIGHT,
    NOTDEFINED
}
