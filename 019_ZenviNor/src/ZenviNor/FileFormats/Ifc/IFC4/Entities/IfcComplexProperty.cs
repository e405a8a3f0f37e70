namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Step.Attributes;

    /// <summary>
    /// The IfcComplexProperty is a single property, but one that has a complex nature due to the aggregation of several properties within a container of an named type of nested or collected properties.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcComplexProperty : IfcProperty
    {
        private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier _usageName;

        private IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcProperty> _hasProperties;

        /// <summary>
        /// The purpose of use or method of use of the properties related through this entity; it's used to distinguish instances of EPset_AnalysisModel or EPset_PhysicalLoad or any derived class of IfcComplexProperty within a specific application or purpose.
        ///
        /// NOTE: The identifiers for such properties need to be formalized into a data dictionary and a subset to be used in specific building SMART information exchange should be specified through "Information Delivery Specifications" (IDM/MVD)
        /// </summary>
        [StepAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier UsageName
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
        /// The collection of properties related to this instance of IfcComplexProperty. They may be simple or complex properties.
        /// </summary>
        [StepAttribute]
        [InverseAttribute(PossibleType = typeof(global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcProperty))]
        public IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcProperty> HasProperties
        {
            get
            {
                return this._hasProperties;
            }

            set
            {
                this._hasProperties = value;
            }
        }
    }
}
