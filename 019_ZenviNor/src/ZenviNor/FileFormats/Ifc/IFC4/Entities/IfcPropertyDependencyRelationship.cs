namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertyDependencyRelationship : IfcResourceLevelRelationship
    {
        private IfcProperty dependingProperty;
        private IfcProperty dependantProperty;
        private IfcText expression;

        /// <summary>
        /// Attribute DependingProperty
        /// </summary>
        [SelectExclude]
        public IfcProperty DependingProperty
        {
            get
            {
                return this.dependingProperty;
            }

            set
            {
                this.dependingProperty = value;
            }
        }

        /// <summary>
        /// Attribute DependantProperty
        /// </summary>
        [SelectExclude]
        public IfcProperty DependantProperty
        {
            get
            {
                return this.dependantProperty;
            }

            set
            {
                this.dependantProperty = value;
            }
        }

        /// <summary>
        /// Attribute Expression
        /// </summary>
        [SelectExclude]
        public IfcText Expression
        {
            get
            {
                return this.expression;
            }

            set
            {
                this.expression = value;
            }
        }
    }
}
