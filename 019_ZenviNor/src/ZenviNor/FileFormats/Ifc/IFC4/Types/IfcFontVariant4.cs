/*
 * Stores a single string behind IIfcType, null until set, with any text accepted since nothing
 * validates it.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcFontVariant4 : global::ZenviNor.FileFormats.Ifc.IFC4.Types.IIfcType
    {
        public string Value { get; set; }

    }
}
