using System.Collections.Generic;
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
    /// The IfcPropertyConstraintRelationship is a relationship indicating which specific properties are subject
    /// to the constraint, and which type of constraint. The constraint that relates to the properties must be single
    /// value constraints, so that the type of IfcConstraint cannot be IfcObjective.
    /// </para>
    /// </summary>
    /// <remarks>
    /// <para>
    /// <ul>
    /// <li>
    /// The constraints defined by the IfcConstraint must be of type
    /// PROPERTY_CONSTRAINT (e.g. not as OBJECTIVE).
    /// </li>
    /// <li>
    /// The number of properties assigned to the IfcPropertyConstraintRelationship must be the same as
    /// the number of terms on the left hand side of the constraint expression (Expression.LeftHandSide).
    /// </li>
    /// </ul>
    /// </para>
    /// </remarks>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPropertyConstraintRelationship2X3 : IfcEntityBase
    {
        private IfcConstraint2X3 relatingConstraint;
        private IfcCollection<IfcProperty2X3> relatedProperties;
        private IfcLabel2X3 name;
        private IfcText2X3 description;

        /// <summary>
        /// The constraint for application.
        /// </summary>
        [EntityAttribute]
        public IfcConstraint2X3 RelatingConstraint
        {
            get
            {
                return this.relatingConstraint;
            }
            set
            {
                this.relatingConstraint = value;
            }
        }

        /// <summary>
        /// List of properties to which the constraint applies.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcProperty2X3))]
        public IfcCollection<IfcProperty2X3> RelatedProperties
        {
            get
            {
                return this.relatedProperties;
            }
            set
            {
                this.relatedProperties = value;
            }
        }

        /// <summary>
        /// Identifying name of this relationship.
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 Name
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
        /// Descriptive text identifying the relationship.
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
    }
}
