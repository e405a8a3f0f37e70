/*
 * Wraps one string as an IIfcType; it starts null, and no length, content or format check is
 * applied.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcFontStyle4 : global::ZenviNor.FileFormats.Ifc.IFC4.Types.IIfcType
    {
        public string Value { get; set; }

    }
}
