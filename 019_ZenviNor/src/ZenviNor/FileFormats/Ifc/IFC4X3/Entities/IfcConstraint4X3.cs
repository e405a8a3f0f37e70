using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC.IO;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// A constraint object is the general supertype for different constraints, for example of a project, scope, contract or objects in a product structure, that represents restrictions and conditions between objects e.g. by the design or business framework.
    /// </summary>
    /// <remarks>
    /// IFC Specification: https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcConstraint.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcConstraint4X3 : IfcEntityBase
	{
		/// <summary>
		/// Set before the first scan so the inverse collection is built and the change handler
		/// subscribed at most once per instance.
		/// </summary>
		private bool _InverseResourceObjectsLoaded = false;
		private IfcCollection<IfcExternalReferenceRelationship4X3> _inverseResourceObjects;
		[IfcInverseProperty("RelatedResourceObjects")] 
		public IfcCollection<IfcExternalReferenceRelationship4X3> InverseResourceObject
		{
			get
			{
				// Lazy load: the first read scans every database instance for relationships that
				// list this constraint, and later changes come through the event handler.
				if (_InverseResourceObjectsLoaded == false)
				{
					_InverseResourceObjectsLoaded = true;
					_inverseResourceObjects = new IfcCollection<IfcExternalReferenceRelationship4X3>(this);
					foreach (var entity in Database.Instances.OfType<IfcExternalReferenceRelationship4X3>().Where(IsRelatedResourceObject))
					{
						_inverseResourceObjects.Add(entity);
					}
					// Subscribed only after the initial fill, so items already present are not
					// added twice; the subscription also keeps this constraint referenced by the
					// database's collection.
					Database.Instances.CollectionChanged += Instances_CollectionChanged;
				}
				return _inverseResourceObjects;
			}
		}
		/// <summary>
		/// Keeps the cached inverse list in step with additions and removals in the database; it
		/// runs only after InverseResourceObject has been read once.
		/// </summary>
		private void Instances_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems != null)
			{
				IEnumerable<object> values = e.NewItems.OfType<IfcExternalReferenceRelationship4X3>().Where(IsRelatedResourceObject);
				if (values != null)
				{
					foreach (var value in values)
					{
						// Inserted at the collection's own computed position rather than appended,
						// so incremental updates keep the same order rules as the collection.
						int index = _inverseResourceObjects.FindInsertPosition((IfcExternalReferenceRelationship4X3)value);
						_inverseResourceObjects.Insert(index, (IfcExternalReferenceRelationship4X3)value);
					}
				}
			}
            // Removals are filtered with the same predicate, so only relationships that still
            // point at this constraint when removed are taken out of the cache.
            if (e.OldItems != null)
            {
				IEnumerable<object> values = e.OldItems.OfType<IfcExternalReferenceRelationship4X3>().Where(IsRelatedResourceObject);
				if (values != null)
				{
					foreach (var value in values) _inverseResourceObjects.Remove((IfcExternalReferenceRelationship4X3)value);
				}
			}
		}
		/// <summary>
		/// Same lazy-load guard as the resource-objects cache, but kept separately for the
		/// benchmark relationships.
		/// </summary>
		private bool _InverseBenchmarkValuesLoaded = false;
		private IfcCollection<IfcResourceConstraintRelationship4X3> _inverseBenchmarkValues;
		[IfcInverseProperty("RelatingConstraint")] 
		public IfcCollection<IfcResourceConstraintRelationship4X3> InverseBenchmarkValue
		{
			get
			{
				// The first read collects every resource-constraint relationship whose relating
				// constraint is this object, then tracks later changes.
				if (_InverseBenchmarkValuesLoaded == false)
				{
					_InverseBenchmarkValuesLoaded = true;
					_inverseBenchmarkValues = new IfcCollection<IfcResourceConstraintRelationship4X3>(this);
					foreach (var entity in Database.Instances.OfType<IfcResourceConstraintRelationship4X3>().Where(IsBenchmarkRelationship))
					{
						_inverseBenchmarkValues.Add(entity);
					}
					// A second handler is used, so each cache updates only its own relationship
					// type.
					Database.Instances.CollectionChanged += Instances_CollectionChanged1;
				}
				return _inverseBenchmarkValues;
			}
		}
		/// <summary>
		/// Mirrors the first handler for benchmark relationships; a relationship is matched only
		/// while its RelatingConstraint equals this constraint.
		/// </summary>
		private void Instances_CollectionChanged1(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems != null)
			{
				IEnumerable<object> values = e.NewItems.OfType<IfcResourceConstraintRelationship4X3>().Where(IsBenchmarkRelationship);
				if (values != null)
				{
					foreach (var value in values)
					{
						// Added at the collection's computed insert position to keep the ordering
						// consistent with the initial load.
						int index = _inverseBenchmarkValues.FindInsertPosition((IfcResourceConstraintRelationship4X3)value);
						_inverseBenchmarkValues.Insert(index, (IfcResourceConstraintRelationship4X3)value);
					}
				}
			}
            if (e.OldItems != null)
            {
				IEnumerable<object> values = e.OldItems.OfType<IfcResourceConstraintRelationship4X3>().Where(IsBenchmarkRelationship);
				if (values != null)
				{
					foreach (var value in values) _inverseBenchmarkValues.Remove((IfcResourceConstraintRelationship4X3)value);
				}
			}
		}
		
		/// <summary>
		/// Attributes below are stored as given; no check ties UserDefinedGrade to a USERDEFINED
		/// ConstraintGrade.
		/// </summary>
		private IfcLabel4X3 _name;
		/// <summary>
		/// The identifying designation of the constraint object.
		/// </summary>
		[EntityAttribute]
		public IfcLabel4X3 Name { get { return _name; } set { _name = value; }} 

		private IfcText4X3 _description;
		/// <summary>
		/// Additional description or reference information about the constraint.
		/// </summary>
		[EntityAttribute]
		public IfcText4X3 Description { get { return _description; } set { _description = value; }} 

		/// <summary>
		/// Nullable, so an absent grade stays null instead of taking the enum's first member.
		/// </summary>
		private IfcConstraintEnum4X3? _constraintGrade;
		/// <summary>
		/// The type of constraint declared, see IfcConstraintEnum.
		/// </summary>
		[EntityAttribute]
		public IfcConstraintEnum4X3? ConstraintGrade { get { return _constraintGrade; } set { _constraintGrade = value; }} 

		private IfcLabel4X3 _constraintSource;
		/// <summary>
		/// The particular source of the constraint, for example according to a user defined classification system.
		/// </summary>
		[EntityAttribute]
		public IfcLabel4X3 ConstraintSource { get { return _constraintSource; } set { _constraintSource = value; }} 

		private IfcActorSelect4X3 _creatingActor;
		/// <summary>
		/// The actor (person or organization) that has created the constraint, if known.
		/// </summary>
		[EntityAttribute]
		public IfcActorSelect4X3 CreatingActor { get { return _creatingActor; } set { _creatingActor = value; }} 

		private IfcDateTime4X3 _creationTime;
		/// <summary>
		/// The time the actor created the constraint.
		/// </summary>
		[EntityAttribute]
		public IfcDateTime4X3 CreationTime { get { return _creationTime; } set { _creationTime = value; }} 

		private IfcLabel4X3 _userDefinedGrade;
		/// <summary>
		/// In case the value "USERDEFINED" has been asserted for the attribute ConstraintGrade.
		/// </summary>
		[EntityAttribute]
		public IfcLabel4X3 UserDefinedGrade { get { return _userDefinedGrade; } set { _userDefinedGrade = value; }} 

		/// <summary>
		/// False when the relationship has no related objects; otherwise each wrapped entry's Value
		/// is compared with this constraint.
		/// </summary>
		private bool IsRelatedResourceObject(IfcExternalReferenceRelationship4X3 relationship)
		{
			if (relationship.RelatedResourceObjects != null)
			{
				return relationship.RelatedResourceObjects.Select<object>(i => i.Value).Contains(this);
			}
			return false;
		}

		/// <summary>
		/// A null relating constraint never matches; otherwise equality decides membership, using
		/// whatever Equals override applies.
		/// </summary>
		private bool IsBenchmarkRelationship(IfcResourceConstraintRelationship4X3 relationship)
		{
			if (relationship.RelatingConstraint == null)
			{
				return false;
			}
			return relationship.RelatingConstraint.Equals(this);
		}
	}
}
