/*
 * Holds one string value as an IIfcType, defaulting to null; callers must handle null and
 * unchecked content themselves.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcFontWeight4 : global::ZenviNor.FileFormats.Ifc.IFC4.Types.IIfcType
    {
        public string Value { get; set; }

    }
}
