using System;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Xml.XPath;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///
	/// The abstract entity IfcConstraint defines the declaration of limits applicable to the product that are used for design, such as names of standards. 
	/// NOTE Generally, there are different levels of constraints, some could be a must, others preferred, and yet others are labeled as an objective.
	/// HISTORY New entity in IFC Release 1.5.
	///
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcConstraint : IfcEntityBase
	{
		private IfcLabel name;
		private IfcText description;
		private IfcConstraintEnum? constraintGrade;
		private IfcLabel constraintSource;
		private IfcActorSelect creatingActor;
		private IfcDateTime creationTime;
		private IfcLabel userDefinedGrade;
		
		///
		/// Optional name for the constraint.
		///
		[IfcEntityProperty]
		public IfcLabel Name 
		{
			get { return name; }
			set { this.name = value; }
		}

		///
		/// Optional text describing more details of this constraint.
		///
		[IfcEntityProperty]
		public IfcText Description 
		{
			get { return description; }
			set { this.description = value; }
		}

		///
		/// The type of constraint being defined, either a must (HARD) or a preferred (SOFT) constraint or an objective (ADVISORY) constraint. A constraint cannot contain some hard constraint and also some soft constraint. In that case these would be listed as separate constraints.
		///
		[IfcEntityProperty]
		public IfcConstraintEnum? ConstraintGrade 
		{
			get { return constraintGrade; }
			set { this.constraintGrade = value; }
		}

		///
		/// Specifies the source of the constraint, e.g. a company internal standard might be the source or a particular standard such as the international standards (ISO) or the American national standards (ANSI) or the British standard (BS).
		///
		[IfcEntityProperty]
		public IfcLabel ConstraintSource 
		{
			get { return constraintSource; }
			set { this.constraintSource = value; }
		}

		///
		/// The actor that created this constraint.
		///
		[IfcEntityProperty]
		public IfcActorSelect CreatingActor 
		{
			get { return creatingActor; }
			set { this.creatingActor = value; }
		}

		///
		/// The date and/or time this constraint was created.
		///
		[IfcEntityProperty]
		public IfcDateTime CreationTime 
		{
			get { return creationTime; }
			set { this.creationTime = value; }
		}

		///
		/// Identifies the constraint grade if it is not one of the predefined constraint grades. It is only needed if ConstraintGrade = USERDEFINED.
		///
		[IfcEntityProperty]
		public IfcLabel UserDefinedGrade 
		{
			get { return userDefinedGrade; }
			set { this.userDefinedGrade = value; }
		}

		private bool IsReferencedBy(IfcExternalReferenceRelationship relationship)
		{
			if(relationship.RelatedResourceObjects != null)
				return relationship.RelatedResourceObjects.Select((IfcResourceObjectSelect resourceObject) => resourceObject.Value).Contains(this);
			return false;
		}

		private bool IsRelatingConstraintOf(IfcResourceConstraintRelationship relationship)
		{
			if(relationship.RelatingConstraint != null)
				return relationship.RelatingConstraint.Equals(this);
			return false;
		}
	}
}
