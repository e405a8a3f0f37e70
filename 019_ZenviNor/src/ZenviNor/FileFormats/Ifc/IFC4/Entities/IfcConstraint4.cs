using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System;
using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcConstraint4: IfcEntityBase
    {
        /// <summary>
        /// Designation of the Constraint
        /// </summary>
        private IfcLabel4 name;

        /// <summary>
        /// Optional user defined Description
        /// </summary>
        private IfcText4 description;

        private IfcConstraintEnum4? constraintGrade;

        private IfcLabel4 constraintSource;

        /// <summary>
        /// Individual or Organizational responsible for specifying the constraint.
        /// </summary>
        private IfcActorSelect4 creatingActor;

        /// <summary>
        /// Occurrence time stamp for that constraint assignment, given in ISO format.
        /// </summary>
        private IfcDateTime4 creationTime;

        /// <summary>
        /// User defined grade of the constraint.
        /// </summary>
        private IfcLabel4 userDefinedGrade;

        [EntityAttributeAttribute]
        public IfcLabel4 Name { get => name; set { name = value;} }

        [EntityAttributeAttribute]
        public IfcText4 Description { get => description; set { description = value;} }

        [EntityAttributeAttribute]
        public IfcConstraintEnum4? ConstraintGrade { get => constraintGrade; set { constraintGrade = value;} }

        [EntityAttributeAttribute]
        public IfcLabel4 ConstraintSource { get => constraintSource; set { constraintSource = value;} }

        [EntityAttributeAttribute]
        public IfcActorSelect4 CreatingActor { get => creatingActor; set { creatingActor = value;} }

        [EntityAttributeAttribute]
        public IfcDateTime4 CreationTime { get => creationTime; set { creationTime = value;} }

        [EntityAttributeAttribute]
        public IfcLabel4 UserDefinedGrade { get => userDefinedGrade; set { userDefinedGrade = value;} }

        /// <summary>
        /// Checks whether the external reference relationship relates this constraint.
        /// </summary>
        private bool IsRelatedByExternalReference(IfcExternalReferenceRelationship4 relationship)
        {
            {
                if (relationship.RelatedResourceObjects != null)
                    return relationship.RelatedResourceObjects.Select(i => i.Value).Contains(this);
            }
            return false;
        }

        /// <summary>
        /// Checks whether this constraint is the relating constraint of the relationship.
        /// </summary>
        private bool IsRelatingConstraint(IfcResourceConstraintRelationship4 relationship)
        {
            {
                if ((object)relationship.RelatingConstraint != null)
                    return relationship.RelatingConstraint.Equals(this);
            }
            return false;
        }
    }
}
