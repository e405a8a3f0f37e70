/*
 * Address kinds OFFICE 0 to DISTRIBUTIONPOINT 3 plus USERDEFINED 4; no NOTDEFINED exists, so unset
 * reads as OFFICE.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcAddressTypeEnum4
{
    OFFICE,
    SITE,
    HOME,
    DISTRIBUTIONPOINT,
    USERDEFINED
}
