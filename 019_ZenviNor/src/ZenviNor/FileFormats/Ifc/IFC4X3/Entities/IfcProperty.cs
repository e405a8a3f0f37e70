/*
 * Carries the name and specification text shared by all property kinds, plus private predicates
 * that each take a container or relationship and report whether it points back at this property.
 * Property sets and complex properties are checked by membership in HasProperties. Dependency
 * relationships compare one end with Equals after a type test. Resource constraint and approval
 * relationships unwrap their select items before the membership test. Each predicate returns false
 * instead of reaching Contains or Equals when the inspected member of its argument is null.
 */
using IfcText = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText;
using IfcIdentifier = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier;
using IfcResourceObjectSelect = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect;
using System;
using ZenviNor;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// Definition from IFC4X3: The IfcProperty is an abstraction of a single property value. It is subsequently subclassed by IfcSimpleProperty (one property value) and IfcComplexProperty (a list of property values).
    /// 
    /// HISTORY: New entity in IFC Release 2.0.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcProperty : IfcPropertyAbstraction
    {
        private IfcIdentifier __name;
        private IfcText __specification;
        /// <summary>
        /// Definition from IFC4X3: 
        /// Designates the property being represented.
        /// </summary>
        [global::ZenviNor.FileFormats.Ifc.IFC4X3.EntityModel.Engine.RequiredAttribute()]
        public IfcIdentifier Name
        {
            get => __name;
            set => __name = value;
        }
        /// <summary>
        /// Definition from IFC4X3: 
        /// Can be used to specify that property as expected.
        /// </summary>
        [global::ZenviNor.FileFormats.Ifc.IFC4X3.EntityModel.Engine.RequiredAttribute()]
        public IfcText Specification
        {
            get => __specification;
            set => __specification = value;
        }
        private bool IsInPropertySet(IfcPropertySet propertySet)
        {
            // A null HasProperties short-circuits to false, so an empty or unset property set
            // never counts as containing this property.
            return ((((((((propertySet.HasProperties)) != null)) && ((propertySet.HasProperties.Contains(this)))))));
        }
        private bool IsDependingPropertyOf(IfcPropertyDependencyRelationship relationship)
        {
            // A DependingProperty that is null or is not an IfcProperty fails before Equals runs,
            // so only a matching property instance yields true.
            return ((((((((relationship.DependingProperty)) != null)) && ((((relationship.DependingProperty)) is IfcProperty)))) && ((((relationship.DependingProperty)).Equals(this)))));
        }
        private bool IsDependantPropertyOf(IfcPropertyDependencyRelationship relationship)
        {
            // Same test as IsDependingPropertyOf, applied to the DependantProperty end of the
            // relationship.
            return ((((((((relationship.DependantProperty)) != null)) && ((((relationship.DependantProperty)) is IfcProperty)))) && ((((relationship.DependantProperty)).Equals(this)))));
        }
        private bool IsPartOfComplexProperty(IfcComplexProperty complexProperty)
        {
            return ((((((((complexProperty.HasProperties)) != null)) && ((complexProperty.HasProperties.Contains(this)))))));
        }
        private bool IsConstrainedBy(IfcResourceConstraintRelationship relationship)
        {
            if ((((relationship.RelatedResourceObjects)) != null))
            {
                // Each select item is unwrapped to its Value, so Contains compares the wrapped
                // entities with this property, not the wrappers. For example, a list wrapping P1
                // and this property yields true.
                return (relationship.RelatedResourceObjects.Select(new IfcSelect<IfcResourceObjectSelect, object>((item) => { return item.Value; }))).Contains(this);
            }
            return false;
        }
        private bool IsApprovedBy(IfcResourceApprovalRelationship relationship)
        {
            if ((((relationship.RelatedResourceObjects)) != null))
            {
                // Same unwrap-then-Contains test as IsConstrainedBy; a null RelatedResourceObjects
                // falls through to false.
                return (relationship.RelatedResourceObjects.Select(new IfcSelect<IfcResourceObjectSelect, object>((item) => { return item.Value; }))).Contains(this);
            }
            return false;
        }
    }
}
