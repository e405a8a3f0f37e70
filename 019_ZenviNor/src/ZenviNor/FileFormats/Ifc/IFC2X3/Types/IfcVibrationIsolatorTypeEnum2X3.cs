/*
 * Vibration isolator kinds COMPRESSION 0, SPRING 1, USERDEFINED 2 and NOTDEFINED 3; the default
 * value is COMPRESSION.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcVibrationIsolatorTypeEnum2X3
{
    COMPRESSION,
    SPRING,
    USERDEFINED,
    NOTDEFINED
}
