/*
 * Holds just USERDEFINED 0 and NOTDEFINED 1, so an unset value reads as USERDEFINED.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcChimneyTypeEnum4
{
    USERDEFINED,
    NOTDEFINED
}
