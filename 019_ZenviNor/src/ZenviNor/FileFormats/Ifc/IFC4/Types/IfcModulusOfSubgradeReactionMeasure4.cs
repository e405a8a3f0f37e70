/*
 * Wraps one double as an IIfcType value, starting at 0 and accepting negatives, infinities and
 * NaN.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcModulusOfSubgradeReactionMeasure4 : global::ZenviNor.FileFormats.Ifc.IFC4.Types.IIfcType
    {
        public double Value { get; set; }

    }
}
