/*
 * Carries one double-precision number behind IIfcType; the setter takes any double, and a new
 * instance reads 0.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcFrequencyMeasure4 : global::ZenviNor.FileFormats.Ifc.IFC4.Types.IIfcType
    {
        public double Value { get; set; }

    }
}
