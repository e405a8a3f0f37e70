namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;

    /// <summary>
    /// Entity representation of IFC documentation 'IfcComplexProperty'.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcComplexProperty4
        : IfcProperty4
    {
        private Types.IfcIdentifier4 usageName;
        private IfcCollection<IfcProperty4> hasProperties;

        /// <summary>
        /// Gets and sets the `UsageName` attribute value.
        /// </summary>
        [EntityAttributeAttribute()]
        public Types.IfcIdentifier4 UsageName 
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
        /// Gets and sets the `HasProperties` attribute value.
        /// </summary>
        [EntityAttributeAttribute()]
        [TypeReference(TargetType = typeof(IfcProperty4))]
        public IfcCollection<IfcProperty4> HasProperties 
        { 
            get
            {
                return this.hasProperties;
            }
            set
            {
                this.hasProperties = value;
            }
        }
    }
}
