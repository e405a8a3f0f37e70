/*
 * Thermal load kinds SENSIBLE 0, LATENT 1, RADIANT 2 and NOTDEFINED 3, with SENSIBLE as the
 * default value.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcThermalLoadTypeEnum2X3
{
    SENSIBLE,
    LATENT,
    RADIANT,
    NOTDEFINED
}
