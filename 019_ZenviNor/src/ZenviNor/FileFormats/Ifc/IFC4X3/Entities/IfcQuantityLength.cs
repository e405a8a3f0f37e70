using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IfcQuantityLength defines the length of the associated building element or physical element.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcQuantityLength : IfcPhysicalSimpleQuantity
    {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure lengthValue;
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel formula;
        /// <summary>
        /// A value for this quantity.
        /// </summary>
        [SchemaAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure LengthValue
        {
            get { return this.lengthValue; }
            set { this.lengthValue = value; }
        }
        /// <summary>
        /// A record of the algorithm used to derive the quantity, e.g. where the quantity is derived from other quantities.
        /// </summary>
        [SchemaAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel Formula
        {
            get { return this.formula; }
            set { this.formula = value; }
        }
    }
}
