/*
 * Communications appliance kinds numbered 0 to 13 in listed order, ANTENNA at 0 through SCANNER at
 * 11, then USERDEFINED 12 and NOTDEFINED 13.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcCommunicationsApplianceTypeEnum4
{
    ANTENNA,
    COMPUTER,
    FAX,
    GATEWAY,
    MODEM,
    NETWORKAPPLIANCE,
    NETWORKBRIDGE,
    NETWORKHUB,
    PRINTER,
    REPEATER,
    ROUTER,
    SCANNER,
    USERDEFINED,
    NOTDEFINED
}
