namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <para>
    /// The IfcComplexPropertyTemplate serves the specification of properties to be used within complex properties.
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcComplexPropertyTemplate4X3 : IfcPropertyTemplate4X3
    {
        private Types.IfcLabel4X3 _UsageName;
        private Types.IfcComplexPropertyTemplateTypeEnum4X3? _TemplateType;
        private IfcCollection<IfcPropertyTemplate4X3> _HasPropertyTemplates;

        /// <summary>
        /// The usage name of the complex properties defined by this template.
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 UsageName { get { return this._UsageName; } set { this._UsageName = value; } }

        /// <summary>
        /// A classification selection identifying which type of IfcComplexPropertyTemplate is specified.
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcComplexPropertyTemplateTypeEnum4X3? TemplateType { get { return this._TemplateType; } set { this._TemplateType = value; } }

        /// <summary>
        /// The property templates that are part of this complex property template.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcPropertyTemplate4X3))]
        public IfcCollection<IfcPropertyTemplate4X3> HasPropertyTemplates { get { return this._HasPropertyTemplates; } set { this._HasPropertyTemplates = value; } }
    }
}
