/*
 * Tendon kinds numbered 0 to 5 by position; inserting a member would shift USERDEFINED and
 * NOTDEFINED from 4 and 5.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcTendonTypeEnum2X3
{
    STRAND,
    WIRE,
    BAR,
    COATED,
    USERDEFINED,
    NOTDEFINED
}
