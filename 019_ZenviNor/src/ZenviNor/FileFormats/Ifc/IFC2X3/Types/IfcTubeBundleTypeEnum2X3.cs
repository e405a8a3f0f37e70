/*
 * Tube bundle kinds FINNED 0, USERDEFINED 1 and NOTDEFINED 2, with FINNED as the default value.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcTubeBundleTypeEnum2X3
{
    FINNED,
    USERDEFINED,
    NOTDEFINED
}
