/*
 * Boolean operators UNION 0, INTERSECTION 1 and DIFFERENCE 2, with UNION as the default value.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcBooleanOperator4
{
    UNION,
    INTERSECTION,
    DIFFERENCE
}
