/*
 * Action kinds PERMANENT_G 0, VARIABLE_Q 1 and EXTRAORDINARY_A 2, then USERDEFINED 3 and
 * NOTDEFINED 4.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcActionTypeEnum4
{
    PERMANENT_G,
    VARIABLE_Q,
    EXTRAORDINARY_A,
    USERDEFINED,
    NOTDEFINED
}
