/*
 * Transformer kinds numbered 0 to 4: CURRENT, FREQUENCY and VOLTAGE, then USERDEFINED 3 and
 * NOTDEFINED 4.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcTransformerTypeEnum2X3
{
    CURRENT,
    FREQUENCY,
    VOLTAGE,
    USERDEFINED,
    NOTDEFINED
}
