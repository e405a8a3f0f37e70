/*
 * Wraps a nullable bool as an IIfcType, so it holds true, false or null, starting at null.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcLogical4 : global::ZenviNor.FileFormats.Ifc.IFC4.Types.IIfcType
    {
        public bool? Value { get; set; }

    }
}
