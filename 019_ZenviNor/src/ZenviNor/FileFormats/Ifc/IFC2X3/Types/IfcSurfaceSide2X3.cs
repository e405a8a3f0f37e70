/*
 * Surface sides numbered POSITIVE 0, NEGATIVE 1 and BOTH 2, so an unset value reads as POSITIVE.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcSurfaceSide2X3
{
    POSITIVE,
    NEGATIVE,
    BOTH
}
