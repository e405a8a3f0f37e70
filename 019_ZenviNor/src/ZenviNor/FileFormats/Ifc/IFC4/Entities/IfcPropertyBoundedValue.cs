namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertyBoundedValue : IfcSimpleProperty
    {
        private IfcValue upperBoundValue;
        private IfcValue lowerBoundValue;
        private IfcUnit unit;
        private IfcValue setPointValue;

        /// <summary>
        /// Attribute UpperBoundValue
        /// </summary>
        [SelectExclude]
        public IfcValue UpperBoundValue
        {
            get
            {
                return this.upperBoundValue;
            }

            set
            {
                this.upperBoundValue = value;
            }
        }

        /// <summary>
        /// Attribute LowerBoundValue
        /// </summary>
        [SelectExclude]
        public IfcValue LowerBoundValue
        {
            get
            {
                return this.lowerBoundValue;
            }

            set
            {
                this.lowerBoundValue = value;
            }
        }

        /// <summary>
        /// Attribute Unit
        /// </summary>
        [SelectExclude]
        public IfcUnit Unit
        {
            get
            {
                return this.unit;
            }

            set
            {
                this.unit = value;
            }
        }

        /// <summary>
        /// Attribute SetPointValue
        /// </summary>
        [SelectExclude]
        public IfcValue SetPointValue
        {
            get
            {
                return this.setPointValue;
            }

            set
            {
                this.setPointValue = value;
            }
        }
    }
}
