/*
 * Holds one string behind IIfcType, null until assigned, with any text accepted because nothing
 * checks it.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcLabel4 : global::ZenviNor.FileFormats.Ifc.IFC4.Types.IIfcType
    {
        public string Value { get; set; }

    }
}
