/*
 * Wraps a reference to an IfcIdentifier4 object rather than a raw string, so it starts null and
 * shares that object with any other holder.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcLanguageId4 : global::ZenviNor.FileFormats.Ifc.IFC4.Types.IIfcType
    {
        public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier4 Value { get; set; }

    }
}
