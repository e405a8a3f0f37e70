namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertyListValue : IfcSimpleProperty
    {
        private IfcCollection<IfcValue> listValues;
        private IfcUnit unit;

        /// <summary>
        /// Attribute ListValues
        /// </summary>
        [SelectExclude]
        [ListIndexAttribute(ItemType = typeof(IfcValue))]
        public IfcCollection<IfcValue> ListValues
        {
            get
            {
                return this.listValues;
            }

            set
            {
                this.listValues = value;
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
