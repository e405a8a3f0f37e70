namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertyReferenceValue : IfcSimpleProperty
    {
        private IfcText usageName;
        private IfcObjectReferenceSelect propertyReference;

        /// <summary>
        /// Attribute UsageName
        /// </summary>
        [SelectExclude]
        public IfcText UsageName
        {
            get
            {
                return this.usageName;
            }

            set
            {
                this.usageName = value;
            }
        }

        /// <summary>
        /// Attribute PropertyReference
        /// </summary>
        [SelectExclude]
        public IfcObjectReferenceSelect PropertyReference
        {
            get
            {
                return this.propertyReference;
            }

            set
            {
                this.propertyReference = value;
            }
        }
    }
}
