namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertyEnumeration : IfcPropertyAbstraction
    {
        private IfcLabel name;
        private IfcCollection<IfcValue> enumerationValues;
        private IfcUnit unit;

        /// <summary>
        /// Attribute Name
        /// </summary>
        [SelectExclude]
        public IfcLabel Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Attribute EnumerationValues
        /// </summary>
        [SelectExclude]
        [ListIndexAttribute(ItemType = typeof(IfcValue))]
        public IfcCollection<IfcValue> EnumerationValues
        {
            get
            {
                return this.enumerationValues;
            }

            set
            {
                this.enumerationValues = value;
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
    }
}
