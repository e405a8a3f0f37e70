namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Linq;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcProperty : IfcPropertyAbstraction
    {
        private IfcIdentifier name;
        private IfcText description;

        /// <summary>
        /// Attribute Name
        /// </summary>
        [SelectExclude]
        public IfcIdentifier Name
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
        /// Attribute Description
        /// </summary>
        [SelectExclude]
        public IfcText Description
        {
            get
            {
                return this.description;
            }

            set
            {
                this.description = value;
            }
        }

        private bool IsDefinedBy(IfcPropertySet @set)
        {
            return @set.HasProperties?.Contains(this) ?? false;
        }

        private bool IsDependingProperty(IfcPropertyDependencyRelationship d)
        {
            return d.DependingProperty?.Equals(this) ?? false;
        }

        private bool IsDependantProperty(IfcPropertyDependencyRelationship d)
        {
            return d.DependantProperty?.Equals(this) ?? false;
        }

        private bool PartOfComplex(IfcComplexProperty c)
        {
            return c.HasProperties?.Contains(this) ?? false;
        }

        private bool Introduces(IfcResourceConstraintRelationship i)
        {
            return i.RelatedResourceObjects?.Select<object>(c => c.Value).Contains(this) ?? false;
        }

        private bool Introduces(IfcResourceApprovalRelationship i)
        {
            return i.RelatedResourceObjects?.Select<object>(c => c.Value).Contains(this) ?? false;
        }
    }
}
