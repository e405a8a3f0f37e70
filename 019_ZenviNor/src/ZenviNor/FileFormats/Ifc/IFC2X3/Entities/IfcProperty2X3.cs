using System;
using System.Linq;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// <para>
    /// IfcProperty defines the abstract super type of the other property definitions and provides the common attributes
    /// for all properties as well as the IfcComplexProperty for representing nested property groups
    /// </para>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcProperty2X3 : IfcEntityBase
    {
        private IfcIdentifier2X3 name;
        private IfcText2X3 description;

        /// <summary>
        /// The identifying name by which a property (single value or complex) may be referred to.
        /// </summary>
        [EntityAttribute]
        public IfcIdentifier2X3 Name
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
        /// A description of the property by which a property may be described in more detail.
        /// </summary>
        [EntityAttribute]
        public IfcText2X3 Description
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

        /// <summary>
        /// Determines whether this property is the depending property of the given dependency relationship.
        /// </summary>
        private bool IsDependingPropertyOf(IfcPropertyDependencyRelationship2X3 relationship)
        {
            IfcPropertyDependencyRelationship2X3 value = relationship;
            if (!ReferenceEquals(value.DependingProperty, null))
            {
                return relationship.DependingProperty.Equals(this);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether this property is the dependant property of the given dependency relationship.
        /// </summary>
        private bool IsDependantPropertyOf(IfcPropertyDependencyRelationship2X3 relationship)
        {
            IfcPropertyDependencyRelationship2X3 value = relationship;
            if (!ReferenceEquals(value.DependantProperty, null))
            {
                return relationship.DependantProperty.Equals(this);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether this property is one of the properties of the given complex property.
        /// </summary>
        private bool IsPropertyOf(IfcComplexProperty2X3 complexProperty)
        {
            IfcComplexProperty2X3 value = complexProperty;
            if ((value.HasProperties != null))
            {
                return complexProperty.HasProperties.Contains(this);
            }
            else
            {
                return false;
            }
        }
    }
}
