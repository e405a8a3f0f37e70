/*
 * Assembly places SITE 0, FACTORY 1 and NOTDEFINED 2, so an unset field reads SITE.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcAssemblyPlaceEnum4
{
    SITE,
    FACTORY,
    NOTDEFINED
}
