/*
 * Unitary equipment kinds numbered 0 to 5; AIRHANDLER is 0 and the default, USERDEFINED 4 and
 * NOTDEFINED 5.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcUnitaryEquipmentTypeEnum2X3
{
    AIRHANDLER,
    AIRCONDITIONINGUNIT,
    SPLITSYSTEM,
    ROOFTOPUNIT,
    USERDEFINED,
    NOTDEFINED
}
