/*
 * Change actions NOCHANGE 0, MODIFIED 1, ADDED 2, DELETED 3 and NOTDEFINED 4; a default value is
 * NOCHANGE.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcChangeActionEnum4
{
    NOCHANGE,
    MODIFIED,
    ADDED,
    DELETED,
    NOTDEFINED
}
