/*
 * Wraps one string as an IIfcType, null by default; its length and characters are not checked on
 * assignment.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcGloballyUniqueId4 : global::ZenviNor.FileFormats.Ifc.IFC4.Types.IIfcType
    {
        public string Value { get; set; }

    }
}
