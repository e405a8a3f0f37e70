using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Collections.Generic;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
///This entity allows for representation of the alignment of profiles within the profile set by the entity <see cref = "T:ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialProfileSetUsage" />, which reference the profile set.
///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMaterialProfileSet : IfcMaterialDefinition
    {
        private IfcLabel name;
        private IfcText description;
        private IfcCollection<IfcMaterialProfile> materialProfiles;
        private IfcCompositeProfileDef compositeProfile;

        /// <summary>
///The name by which this material profile set is known in the context in which it is used.
///</summary>
        /// <remarks>
///Definition from IAI: Name of this material profile set.
///</remarks>
        [IfcAttribute]
        public IfcLabel Name
        {
            get => this.name;
            set => this.name = value;
        }

        /// <summary>
///Free description of the particular material profile set.
///</summary>
        [IfcAttribute]
        public IfcText Description
        {
            get => this.description;
            set => this.description = value;
        }

        /// <summary>
///Ordered list of material profiles from exterior for external to interior for internal profiles or from left to right.
///</summary>
        /// <remarks>
///Definition from IAI: List of material profiles. Each material profile has optionally a priority definition relative to the others.
///<para>
///NOTE: When no priority is being given the order of the profile definition in the list is defining their overlay hierarchy.
///</para>
///</remarks>
        [IfcAttribute]
        [IfcCollectionItem(ItemType = typeof(IfcMaterialProfile))]
        public IfcCollection<IfcMaterialProfile> MaterialProfiles
        {
            get => this.materialProfiles;
            set => this.materialProfiles = value;
        }

        /// <summary>
///Reference <see cref = "T:ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCompositeProfileDef" /> to an explicit profile definition for representations of the profiles.
///</summary>
        [IfcAttribute]
        public IfcCompositeProfileDef CompositeProfile
        {
            get => this.compositeProfile;
            set => this.compositeProfile = value;
        }
    }
}
