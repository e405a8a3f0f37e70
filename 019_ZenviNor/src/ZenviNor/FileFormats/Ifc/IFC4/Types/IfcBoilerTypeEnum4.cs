/*
 * Boiler kinds WATER 0, STEAM 1, USERDEFINED 2 and NOTDEFINED 3; the default value is WATER.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcBoilerTypeEnum4
{
    WATER,
    STEAM,
    USERDEFINED,
    NOTDEFINED
}
