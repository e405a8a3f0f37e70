using System;

using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcProperty : IfcEntityBase
    {
        private IfcIdentifier Name_;
        private IfcText Description_;

        [zkb]
        public IfcIdentifier Name
        {
            get
            {
                return this.Name_;
            }
            set
            {
                this.Name_ = value;
            }
        }

        [zkb]
        public IfcText Description
        {
            get
            {
                return this.Description_;
            }
            set
            {
                this.Description_ = value;
            }
        }

        private bool IsDependingPropertyOf(IfcPropertyDependencyRelationship relationship)
        {
            if (relationship.DependingProperty == null)
            {
                return false;
            }
            return relationship.DependingProperty.Equals(this);
        }

        private bool IsDependantPropertyOf(IfcPropertyDependencyRelationship relationship)
        {
            if (relationship.DependantProperty == null)
            {
                return false;
            }
            return relationship.DependantProperty.Equals(this);
        }

        private bool IsPartOf(IfcComplexProperty complexProperty)
        {
            if (complexProperty.HasProperties == null)
            {
                return false;
            }
            return complexProperty.HasProperties.Contains(this);
        }
    }
}
