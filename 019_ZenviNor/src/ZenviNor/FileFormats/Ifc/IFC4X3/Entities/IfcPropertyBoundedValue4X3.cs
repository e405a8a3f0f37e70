namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using ZenviNor.ImageOptions;

    /// <summary>
    /// A property with an upper bound value, a lower bound value and a set point value.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcPropertyBoundedValue4X3 : IfcSimpleProperty4X3
    {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcValue4X3 upperBoundValue;

        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcValue4X3 lowerBoundValue;

        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcUnit4X3 unit;

        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcValue4X3 setPointValue;

        /// <summary>
        /// Upper limit of the value of the property.
        /// </summary>
        [EntityAttributeAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcValue4X3 UpperBoundValue
        {
            get
            {
                return upperBoundValue;
            }

            set
            {
                upperBoundValue = value;
            }
        }

        /// <summary>
        /// Lower limit of the value of the property.
        /// </summary>
        [EntityAttributeAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcValue4X3 LowerBoundValue
        {
            get
            {
                return lowerBoundValue;
            }

            set
            {
                lowerBoundValue = value;
            }
        }

        /// <summary>
        /// Optional unit of the values of the property.
        /// </summary>
        [EntityAttributeAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcUnit4X3 Unit
        {
            get
            {
                return unit;
            }

            set
            {
                unit = value;
            }
        }

        /// <summary>
        /// Set point value of the property.
        /// </summary>
        [EntityAttributeAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcValue4X3 SetPointValue
        {
            get
            {
                return setPointValue;
            }

            set
            {
                setPointValue = value;
            }
        }
    }
}
