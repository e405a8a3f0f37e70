namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;
    using System.Linq;
    using ZenviNor.ImageOptions;

    /// <summary>
    /// The base type of all property definitions, providing a name to the property definition.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcProperty4X3 : IfcPropertyAbstraction4X3
    {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier4X3 name;

        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText4X3 specification;

        /// <summary>
        /// Identifies the property by giving it a name.
        /// </summary>
        [EntityAttributeAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier4X3 Name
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
        /// Specification of the property.
        /// </summary>
        [EntityAttributeAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText4X3 Specification
        {
            get
            {
                return specification;
            }

            set
            {
                specification = value;
            }
        }

        private bool IsInPropertySet(IfcPropertySet4X3 propertySet)
        {
            if (propertySet.HasProperties != null)
            {
                return propertySet.HasProperties.Contains(this);
            }

            return false;
        }

        private bool IsDependingPropertyOf(IfcPropertyDependencyRelationship4X3 relationship)
        {
            if (relationship.DependingProperty != null)
            {
                return relationship.DependingProperty.Equals(this);
            }

            return false;
        }

        private bool IsDependantPropertyOf(IfcPropertyDependencyRelationship4X3 relationship)
        {
            if (relationship.DependantProperty != null)
            {
                return relationship.DependantProperty.Equals(this);
            }

            return false;
        }

        private bool IsInComplexProperty(IfcComplexProperty4X3 complexProperty)
        {
            if (complexProperty.HasProperties != null)
            {
                return complexProperty.HasProperties.Contains(this);
            }

            return false;
        }

        private bool IsConstrainedBy(IfcResourceConstraintRelationship4X3 relationship)
        {
            if (relationship.RelatedResourceObjects != null)
            {
                IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect4X3> relatedObjects = relationship.RelatedResourceObjects;
                IfcSelectPredicate<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect4X3, object> predicate = IfcProperty4X3.PropertyResourceSelector.ConstraintPredicate;
                if (predicate == null)
                {
                    predicate = new IfcSelectPredicate<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect4X3, object>(IfcProperty4X3.PropertyResourceSelector.Instance.SelectConstraintValue);
                    IfcProperty4X3.PropertyResourceSelector.ConstraintPredicate = predicate;
                }

                return relatedObjects.Select<object>(predicate).Contains(this);
            }

            return false;
        }

        private bool IsApprovedBy(IfcResourceApprovalRelationship4X3 relationship)
        {
            if (relationship.RelatedResourceObjects != null)
            {
                IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect4X3> relatedObjects = relationship.RelatedResourceObjects;
                IfcSelectPredicate<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect4X3, object> predicate = IfcProperty4X3.PropertyResourceSelector.ApprovalPredicate;
                if (predicate == null)
                {
                    predicate = new IfcSelectPredicate<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect4X3, object>(IfcProperty4X3.PropertyResourceSelector.Instance.SelectApprovalValue);
                    IfcProperty4X3.PropertyResourceSelector.ApprovalPredicate = predicate;
                }

                return relatedObjects.Select<object>(predicate).Contains(this);
            }

            return false;
        }

        [System.Serializable]
        private sealed class PropertyResourceSelector
        {
            public static IfcSelectPredicate<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect4X3, object> ConstraintPredicate;

            public static IfcSelectPredicate<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect4X3, object> ApprovalPredicate;

            public static readonly IfcProperty4X3.PropertyResourceSelector Instance = new IfcProperty4X3.PropertyResourceSelector();

            internal object SelectConstraintValue(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect4X3 select)
            {
                return select.Value;
            }

            internal object SelectApprovalValue(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect4X3 select)
            {
                return select.Value;
            }
        }
    }
}
