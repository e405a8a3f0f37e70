/*
 * Building element part kinds INSULATION 0, PRECASTPANEL 1, USERDEFINED 2 and NOTDEFINED 3;
 * default(T) is INSULATION.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcBuildingElementPartTypeEnum4
{
    INSULATION,
    PRECASTPANEL,
    USERDEFINED,
    NOTDEFINED
}
