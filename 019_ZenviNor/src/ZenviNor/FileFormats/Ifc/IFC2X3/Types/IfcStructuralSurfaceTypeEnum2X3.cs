/*
 * Structural surface kinds as int constants 0 to 4 in listed order, so default(T) is
 * BENDING_ELEMENT, not NOTDEFINED.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcStructuralSurfaceTypeEnum2X3
{
    BENDING_ELEMENT,
    MEMBRANE_ELEMENT,
    SHELL,
    USERDEFINED,
    NOTDEFINED
}
