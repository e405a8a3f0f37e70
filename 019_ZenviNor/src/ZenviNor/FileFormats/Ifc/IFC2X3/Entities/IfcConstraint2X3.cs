namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System;
    using System.ComponentModel;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;
    using System.Linq;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    
    
    /// <summary>
    /// Entity class IfcConstraint2X3
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public abstract class IfcConstraint2X3 : IfcEntityBase
    {
        private IfcLabel2X3 name;
        private IfcText2X3 description;
        private IfcConstraintEnum2X3? constraintGrade;
        private IfcLabel2X3 constraintSource;
        private IfcActorSelect2X3 creatingActor;
        private IfcDateTimeSelect2X3 creationTime;
        private IfcLabel2X3 userDefinedGrade;

        /// <summary>
        /// The attribute class Name
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// The attribute class Description
        /// </summary>
        [EntityAttribute]
        public IfcText2X3 Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        /// <summary>
        /// The attribute class ConstraintGrade
        /// </summary>
        [EntityAttribute]
        public IfcConstraintEnum2X3? ConstraintGrade
        {
            get
            {
                return constraintGrade;
            }
            set
            {
                constraintGrade = value;
            }
        }

        /// <summary>
        /// The attribute class ConstraintSource
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 ConstraintSource
        {
            get
            {
                return constraintSource;
            }
            set
            {
                constraintSource = value;
            }
        }

        /// <summary>
        /// The attribute class CreatingActor
        /// </summary>
        [EntityAttribute]
        public IfcActorSelect2X3 CreatingActor
        {
            get
            {
                return creatingActor;
            }
            set
            {
                creatingActor = value;
            }
        }

        /// <summary>
        /// The attribute class CreationTime
        /// </summary>
        [EntityAttribute]
        public IfcDateTimeSelect2X3 CreationTime
        {
            get
            {
                return creationTime;
            }
            set
            {
                creationTime = value;
            }
        }

        /// <summary>
        /// The attribute class UserDefinedGrade
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 UserDefinedGrade
        {
            get
            {
                return userDefinedGrade;
            }
            set
            {
                userDefinedGrade = value;
            }
        }

        private bool IsClassifiedConstraintOf(IfcConstraintClassificationRelationship2X3 relationship)
        {
            if (relationship.ClassifiedConstraint == null)
            {
                return false;
            }
            return relationship.ClassifiedConstraint.Equals(this);
        }

        private bool IsRelatingConstraintOf(IfcConstraintRelationship2X3 relationship)
        {
            if (relationship.RelatingConstraint == null)
            {
                return false;
            }
            return relationship.RelatingConstraint.Equals(this);
        }

        private bool IsRelatedConstraintOf(IfcConstraintRelationship2X3 relationship)
        {
            if (relationship.RelatedConstraints == null)
            {
                return false;
            }
            return relationship.RelatedConstraints.Contains(this);
        }

        private bool IsRelatingConstraintOf(IfcPropertyConstraintRelationship2X3 relationship)
        {
            if (relationship.RelatingConstraint == null)
            {
                return false;
            }
            return relationship.RelatingConstraint.Equals(this);
        }

        private bool IsRelatingConstraintOf(IfcConstraintAggregationRelationship2X3 relationship)
        {
            if (relationship.RelatingConstraint == null)
            {
                return false;
            }
            return relationship.RelatingConstraint.Equals(this);
        }

        private bool IsRelatedConstraintOf(IfcConstraintAggregationRelationship2X3 relationship)
        {
            if (relationship.RelatedConstraints == null)
            {
                return false;
            }
            return relationship.RelatedConstraints.Contains(this);
        }
    }
}
