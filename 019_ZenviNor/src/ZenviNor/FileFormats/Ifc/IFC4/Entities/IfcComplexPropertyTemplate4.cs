namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;

    /// <summary>
    /// Entity representation of IFC documentation 'IfcComplexPropertyTemplate'.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcComplexPropertyTemplate4
        : IfcPropertyTemplate4
    {
        private Types.IfcLabel4 usageName;
        private Types.IfcComplexPropertyTemplateTypeEnum4? templateType;
        private IfcCollection<IfcPropertyTemplate4> hasPropertyTemplates;

        /// <summary>
        /// Gets or sets the 'UsageName' field.
        /// </summary>
        [EntityAttributeAttribute()]
        public Types.IfcLabel4 UsageName 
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
        /// Gets or sets the 'TemplateType' field.
        /// </summary>
        [EntityAttributeAttribute()]
        public Types.IfcComplexPropertyTemplateTypeEnum4? TemplateType 
        { 
            get
            {
                return this.templateType;
            }
            set
            {
                this.templateType = value;
            }
        }
        /// <summary>
        /// Gets or sets the 'HasPropertyTemplates' field.
        /// </summary>
        [EntityAttributeAttribute()]
        [TypeReference(TargetType = typeof(IfcPropertyTemplate4))]
        public IfcCollection<IfcPropertyTemplate4> HasPropertyTemplates 
        { 
            get
            {
                return this.hasPropertyTemplates;
            }
            set
            {
                this.hasPropertyTemplates = value;
            }
        }
    }
}
