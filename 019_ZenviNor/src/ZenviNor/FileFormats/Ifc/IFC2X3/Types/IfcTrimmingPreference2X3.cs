/*
 * Trimming preferences CARTESIAN 0, PARAMETER 1 and UNSPECIFIED 2; a default value is CARTESIAN,
 * not UNSPECIFIED.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcTrimmingPreference2X3
{
    CARTESIAN,
    PARAMETER,
    UNSPECIFIED
}
