/*
 * Only USERDEFINED 0 and NOTDEFINED 1 exist, so a default value is USERDEFINED rather than
 * NOTDEFINED.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcBurnerTypeEnum4
{
    USERDEFINED,
    NOTDEFINED
}
