/*
 * Wraps a single double as an IIfcType, defaulting to 0, with negative values not rejected.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMassMeasure4 : global::ZenviNor.FileFormats.Ifc.IFC4.Types.IIfcType
    {
        public double Value { get; set; }

    }
}
