/*
 * Arithmetic operators ADD 0, DIVIDE 1, MULTIPLY 2 and SUBTRACT 3; a default value is ADD.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcArithmeticOperatorEnum4
{
    ADD,
    DIVIDE,
    MULTIPLY,
    SUBTRACT
}
