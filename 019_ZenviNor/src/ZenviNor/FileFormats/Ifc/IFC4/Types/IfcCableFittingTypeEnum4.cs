/*
 * Cable fitting kinds numbered 0 to 6, CONNECTOR first and the default; USERDEFINED is 5 and
 * NOTDEFINED 6.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcCableFittingTypeEnum4
{
    CONNECTOR,
    ENTRY,
    EXIT,
    JUNCTION,
    TRANSITION,
    USERDEFINED,
    NOTDEFINED
}
