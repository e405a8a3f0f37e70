/*
 * Wraps an IfcCollection of IfcPositiveInteger4 items as an IIfcType; the TypeReference attribute
 * names that element type, and the collection starts null until a caller assigns one.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcLineIndex4 : global::ZenviNor.FileFormats.Ifc.IFC4.Types.IIfcType
    {
        [TypeReference(TargetType = typeof(global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveInteger4))]
        public IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveInteger4> Value { get; set; }

    }
}
