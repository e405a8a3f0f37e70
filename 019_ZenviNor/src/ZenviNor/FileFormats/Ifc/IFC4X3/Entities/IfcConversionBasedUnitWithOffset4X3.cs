/*
 * Adds a conversion offset to a conversion-based unit, keeping the inherited label, factor and
 * reference check unchanged.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false), System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcConversionBasedUnitWithOffset4X3 :IfcConversionBasedUnit4X3
    {

        /// <summary>
        /// The offset is stored as given, with no range or presence check.
        /// </summary>
        private IFC4X3.Types.IfcReal4X3 gdas;
        [EntityAttribute]
        public IFC4X3.Types.IfcReal4X3 ConversionOffset { get { return this.@gdas; } set { this.@gdas = value; } }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
