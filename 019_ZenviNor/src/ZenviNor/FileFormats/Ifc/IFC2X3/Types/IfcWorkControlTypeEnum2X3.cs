/*
 * Work control kinds ACTUAL 0, BASELINE 1, PLANNED 2, USERDEFINED 3 and NOTDEFINED 4; default(T)
 * is ACTUAL.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcWorkControlTypeEnum2X3
{
    ACTUAL,
    BASELINE,
    PLANNED,
    USERDEFINED,
    NOTDEFINED
}
