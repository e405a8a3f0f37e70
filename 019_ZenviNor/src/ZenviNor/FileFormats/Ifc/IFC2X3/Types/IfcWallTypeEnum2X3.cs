/*
 * Wall kinds numbered 0 to 6 in listed order; STANDARD is 0 and the default, with USERDEFINED 5
 * and NOTDEFINED 6.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcWallTypeEnum2X3
{
    STANDARD,
    POLYGONAL,
    SHEAR,
    ELEMENTEDWALL,
    PLUMBINGWALL,
    USERDEFINED,
    NOTDEFINED
}
