/*
 * Wraps a single double-precision number as an IIfcType value, reading 0 until set, with no range
 * check.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcLuminousIntensityDistributionMeasure4 : global::ZenviNor.FileFormats.Ifc.IFC4.Types.IIfcType
    {
        public double Value { get; set; }

    }
}
