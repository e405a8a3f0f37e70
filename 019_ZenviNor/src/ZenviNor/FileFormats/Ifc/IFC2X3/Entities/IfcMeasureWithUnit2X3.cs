using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.Common;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Entity IfcMeasureWithUnit2X3, defined in IFC Release: IFC2x3
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMeasureWithUnit2X3 : IfcEntityBase
    {
        private IfcValue2X3 valueComponent;
        private IfcUnit2X3 unitComponent;
        /// <summary>
        /// Mandatory property with index 2;
        /// Get: ValueComponent
        /// </summary>
        [EntityAttributeAttribute()]
        public IfcValue2X3 ValueComponent { get { return this.valueComponent; } set { this.valueComponent = value; } }
        /// <summary>
        /// Mandatory property with index 3;
        /// Get: UnitComponent
        /// </summary>
        [EntityAttributeAttribute()]
        public IfcUnit2X3 UnitComponent { get { return this.unitComponent; } set { this.unitComponent = value; } }
    }
}
