using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IfcQuantityArea defines the area of the associated building element or physical element.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcQuantityArea : IfcPhysicalSimpleQuantity
    {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcAreaMeasure areaValue;
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel formula;
        /// <summary>
        /// A value for this quantity.
        /// </summary>
        [SchemaAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcAreaMeasure AreaValue
        {
            get { return this.areaValue; }
            set { this.areaValue = value; }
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
