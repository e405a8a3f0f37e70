/*
 * Holds one 64-bit signed long as an IIfcType, defaulting to 0 and accepting the full long range.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcInteger4 : global::ZenviNor.FileFormats.Ifc.IFC4.Types.IIfcType
    {
        public long Value { get; set; }

    }
}
