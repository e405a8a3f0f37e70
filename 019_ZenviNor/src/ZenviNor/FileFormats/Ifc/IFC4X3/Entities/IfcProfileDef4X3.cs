namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;
    using System.Linq;
    using ZenviNor.ImageOptions;

    /// <summary>
    /// A profile defines a section to be swept to create a body, defined x-y coordinates in the local coordinate system.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcProfileDef4X3 : IfcEntityBase, IProfileDefinition, IIfcEntity, IDrawingEntity
    {
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProfileTypeEnum4X3> profileType;

        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 profileName;

        /// <summary>
        /// A label to identify the profile type, either being Curve or Area.
        /// </summary>
        [EntityAttributeAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProfileTypeEnum4X3> ProfileType
        {
            get
            {
                return profileType;
            }

            set
            {
                profileType = value;
            }
        }

        /// <summary>
        /// A name given to the profile.
        /// </summary>
        [EntityAttributeAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 ProfileName
        {
            get
            {
                return profileName;
            }

            set
            {
                profileName = value;
            }
        }

        private bool IsRelatedByExternalReference(IfcExternalReferenceRelationship4X3 relationship)
        {
            if (relationship.RelatedResourceObjects != null)
            {
                IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect4X3> relatedObjects = relationship.RelatedResourceObjects;
                IfcSelectPredicate<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect4X3, object> predicate = IfcProfileDef4X3.ProfileResourceSelector.ValuePredicate;
                if (predicate == null)
                {
                    predicate = new IfcSelectPredicate<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect4X3, object>(IfcProfileDef4X3.ProfileResourceSelector.Instance.SelectValue);
                    IfcProfileDef4X3.ProfileResourceSelector.ValuePredicate = predicate;
                }

                return relatedObjects.Select<object>(predicate).Contains(this);
            }

            return false;
        }

        private bool IsDefinedByProperties(IfcProfileProperties4X3 properties)
        {
            if (properties.ProfileDefinition != null)
            {
                return properties.ProfileDefinition.Equals(this);
            }

            return false;
        }

        [System.Serializable]
        private sealed class ProfileResourceSelector
        {
            public static IfcSelectPredicate<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect4X3, object> ValuePredicate;

            public static readonly IfcProfileDef4X3.ProfileResourceSelector Instance = new IfcProfileDef4X3.ProfileResourceSelector();

            internal object SelectValue(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect4X3 select)
            {
                return select.Value;
            }
        }
    }
}
