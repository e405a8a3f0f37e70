using IfcResourceObjectSelect = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect;
using IfcProfileTypeEnum = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProfileTypeEnum;
using IfcLabel = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel;
using System;
using ZenviNor;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// Definition from IFC4X3: Profile definition, defines the profile shape by its dimensions without any subsequent geometric transformation.
    /// NOTE   Technically independent specializations of this supertype do not intersect. Each instance of these specializations either stands alone, or is used by a single specification of a higher level entity. It is not possible for an instance of a specialization of IfcProfileDef to be simultaneously, say, input to both an extruded area solid (extrusion) and a revolved area solid (revolution).
    /// 
    /// HISTORY: New entity in IFC Release 1.0
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProfileDef : IfcEntityBase, IIfcProfileDef
    {
        /// <summary>
        /// Nullable, so an absent AREA/CURVE value can be told apart from any enum member.
        /// </summary>
        private IfcProfileTypeEnum? __profileType;
        private IfcLabel __profileName;
        /// <summary>
        /// Definition from IFC4X3: Identifies the type of profile that is defined, either area profile (AREA) or curve profile (CURVE).
        /// HISTORY: New attribute in IFC2x2.
        /// </summary>
        [global::ZenviNor.FileFormats.Ifc.IFC4X3.EntityModel.Engine.RequiredAttribute()]
        public IfcProfileTypeEnum? ProfileType
        {
            get => __profileType;
            set => __profileType = value;
        }
        /// <summary>
        /// Definition from IFC4X3: 
        /// Optional name given to that profile.
        /// </summary>
        [global::ZenviNor.FileFormats.Ifc.IFC4X3.EntityModel.Engine.RequiredAttribute()]
        public IfcLabel ProfileName
        {
            get => __profileName;
            set => __profileName = value;
        }
        /// <summary>
        /// True when this profile is one of the resource objects that the external reference
        /// relationship relates.
        /// </summary>
        private bool IsRelatedByExternalReference(IfcExternalReferenceRelationship relationship)
        {
            // A relationship with no related objects matches nothing, so the method returns false
            // instead of reading a null list.
            if ((((relationship.RelatedResourceObjects)) != null))
            {
                // Each select wrapper is unwrapped to its Value before the Contains test, because
                // the list holds wrappers and never the profile itself.
                return (relationship.RelatedResourceObjects.Select(new IfcSelect<IfcResourceObjectSelect, object>((item) => { return item.Value; }))).Contains(this);
            }
            return false;
        }
        /// <summary>
        /// True when the given profile properties point at this profile through ProfileDefinition.
        /// </summary>
        private bool IsDefinitionOf(IfcProfileProperties properties)
        {
            // Besides the null check, the type test keeps Equals off anything that is not an
            // IfcProfileDef.
            return ((((((((properties.ProfileDefinition)) != null)) && ((((properties.ProfileDefinition)) is IfcProfileDef)))) && ((((properties.ProfileDefinition)).Equals(this)))));
        }
    }
}
