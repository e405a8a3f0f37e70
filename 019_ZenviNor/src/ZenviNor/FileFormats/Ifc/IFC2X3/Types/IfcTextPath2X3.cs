/*
 * Text directions LEFT 0, RIGHT 1, UP 2 and DOWN 3; with no NOTDEFINED member, an unset value
 * reads as LEFT.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcTextPath2X3
{
    LEFT,
    RIGHT,
    UP,
    DOWN
}
