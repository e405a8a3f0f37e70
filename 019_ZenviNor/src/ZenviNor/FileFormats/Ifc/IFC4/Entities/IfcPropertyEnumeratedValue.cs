namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertyEnumeratedValue : IfcSimpleProperty
    {
        private IfcCollection<IfcValue> enumerationValues;
        private IfcPropertyEnumeration enumerationReference;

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
        /// Attribute EnumerationReference
        /// </summary>
        [SelectExclude]
        public IfcPropertyEnumeration EnumerationReference
        {
            get
            {
                return this.enumerationReference;
            }

            set
            {
                this.enumerationReference = value;
            }
        }
    }
}
