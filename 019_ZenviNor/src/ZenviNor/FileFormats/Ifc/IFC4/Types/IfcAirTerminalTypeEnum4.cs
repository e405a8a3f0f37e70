/*
 * Air terminal kinds DIFFUSER 0 to REGISTER 3, then USERDEFINED 4 and NOTDEFINED 5; the default
 * value is DIFFUSER.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcAirTerminalTypeEnum4
{
    DIFFUSER,
    GRILLE,
    LOUVRE,
    REGISTER,
    USERDEFINED,
    NOTDEFINED
}
