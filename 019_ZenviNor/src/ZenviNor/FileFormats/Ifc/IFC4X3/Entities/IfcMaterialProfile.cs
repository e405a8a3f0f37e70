using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
///Supertype: <see cref = "T:ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialDefinition" />
///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMaterialProfile : IfcMaterialDefinition
    {
        private IfcLabel name;
        private IfcText description;
        private IfcMaterial material;
        private IfcProfileDef profile;
        private IfcInteger priority;
        private IfcLabel category;

        /// <summary>
///The name by which this material profile is known in the context in which it is used.
///</summary>
        /// <remarks>
///Definition from IAI: A name associated with this instance of the material profile, which may have been assigned by an application, to identify the material profile in a particular context of use.
///</remarks>
        [IfcAttribute]
        public IfcLabel Name
        {
            get => this.name;
            set => this.name = value;
        }

        /// <summary>
///Description of the material profile.
///</summary>
        [IfcAttribute]
        public IfcText Description
        {
            get => this.description;
            set => this.description = value;
        }

        /// <summary>
///Specifies the material that constitutes the extruded shape along the profile of the component using this definition.
///</summary>
        /// <remarks>
///Definition from IAI: The material that is referred to by this instance of the material profile.
///</remarks>
        [IfcAttribute]
        public IfcMaterial Material
        {
            get => this.material;
            set => this.material = value;
        }

        /// <summary>
///The profile that describes the shape of the material.
///</summary>
        [IfcAttribute]
        public IfcProfileDef Profile
        {
            get => this.profile;
            set => this.profile = value;
        }

        /// <summary>
///The property <em>Priority</em> specifies the hierarchy of the profiles as they intersect. Higher values have priority over lower values.
///</summary>
        [IfcAttribute]
        public IfcInteger Priority
        {
            get => this.priority;
            set => this.priority = value;
        }

        /// <summary>
///<para>
///Category of the profile.
///</para>
///</summary>
        [IfcAttribute]
        public IfcLabel Category
        {
            get => this.category;
            set => this.category = value;
        }

        /// <summary>
///Inverse relation from the <see cref="IfcMaterialProfileSet"/> describing a set of material profiles.
///</summary>
        private bool IsDefinedBy(IfcMaterialProfileSet materialProfileSet)
            => materialProfileSet.MaterialProfiles.Equals(this);
    }
}
