/*
 * Cable segment kinds numbered 0 to 5, BUSBARSEGMENT first and the default; USERDEFINED is 4 and
 * NOTDEFINED 5.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcCableSegmentTypeEnum4
{
    BUSBARSEGMENT,
    CABLESEGMENT,
    CONDUCTORSEGMENT,
    CORESEGMENT,
    USERDEFINED,
    NOTDEFINED
}
