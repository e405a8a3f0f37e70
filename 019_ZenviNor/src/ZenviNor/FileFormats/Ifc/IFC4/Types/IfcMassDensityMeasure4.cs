/*
 * Carries a single double-precision number as an IIfcType, reading 0 at construction and storing
 * any double.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMassDensityMeasure4 : global::ZenviNor.FileFormats.Ifc.IFC4.Types.IIfcType
    {
        public double Value { get; set; }

    }
}
