namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Step.Attributes;

    /// <summary>
    /// A template for a complex property, collecting one or more related templates for either simple or complex properties or quantities.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcComplexPropertyTemplate : IfcPropertyTemplate
    {
        private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel _usageName;

        private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcComplexPropertyTemplateTypeEnum? _templateType;

        private IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcPropertyTemplate> _hasPropertyTemplates;

        /// <summary>
        /// The purpose of use or method of use of the properties to be assigned given by this instance of IfcPropertyTemplateDefinition. It is intended to distinguish the meaning of two otherwise identical property template definitions for different uses of properties within the same property list, e.g. a wall volume may be differentiated from a wall volume adjusted.
        /// </summary>
        [StepAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel UsageName
        {
            get
            {
                return this._usageName;
            }

            set
            {
                this._usageName = value;
            }
        }

        /// <summary>
        /// Defines the template type used to constrain the instances of properties that can be assigned to the property set when this template is used.
        /// </summary>
        [StepAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcComplexPropertyTemplateTypeEnum? TemplateType
        {
            get
            {
                return this._templateType;
            }

            set
            {
                this._templateType = value;
            }
        }

        /// <summary>
        /// The collection of simple and/or complex property templates that together define a set of facility properties and quantities to be created.
        /// </summary>
        [StepAttribute]
        [InverseAttribute(PossibleType = typeof(global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcPropertyTemplate))]
        public IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcPropertyTemplate> HasPropertyTemplates
        {
            get
            {
                return this._hasPropertyTemplates;
            }

            set
            {
                this._hasPropertyTemplates = value;
            }
        }
    }
}
