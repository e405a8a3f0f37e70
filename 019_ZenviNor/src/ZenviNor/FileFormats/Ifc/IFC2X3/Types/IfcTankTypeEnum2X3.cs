/*
 * Tank kinds numbered 0 to 5 by position, ending in USERDEFINED 4 and NOTDEFINED 5; default(T)
 * yields PREFORMED.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcTankTypeEnum2X3
{
    PREFORMED,
    SECTIONAL,
    EXPANSION,
    PRESSUREVESSEL,
    USERDEFINED,
    NOTDEFINED
}
