/*
 * Panel positions LEFT 0, MIDDLE 1, RIGHT 2, BOTTOM 3, TOP 4 and NOTDEFINED 5; the default value
 * is LEFT.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcWindowPanelPositionEnum2X3
{
    LEFT,
    MIDDLE,
    RIGHT,
    BOTTOM,
    TOP,
    NOTDEFINED
}
