using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <p>Definition from IAI: Defines the cross section properties of a member, given by a section type and the profiles at its start and end.</p>
    /// <p>HISTORY New entity in IFC4</p>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSectionProperties : IfcPreDefinedProperties
    {

        #region Common Members
        #region Attributes
        private IfcSectionTypeEnum? sectionType;
        /// <summary>
        /// The type of cross section this property is applied to.
        /// </summary>
        [zkb]
        public IfcSectionTypeEnum? SectionType
        {
            get
            {
                return sectionType;
            }
            set
            {
                sectionType = value;
            }
        }
        private IfcProfileDef startProfile;
        /// <summary>
        /// The shape of cross section at the Start point of the member. Two shapes are typically required to define the
        /// Begin and End cross section of a non-uniform member.
        /// </summary>
        [zkb]
        public IfcProfileDef StartProfile
        {
            get
            {
                return startProfile;
            }
            set
            {
                startProfile = value;
            }
        }
        private IfcProfileDef endProfile;
        /// <summary>
        /// The shape of cross section at the End point of the member. If different from the Start Profile, it defines the
        /// tapering of the member.
        /// </summary>
        [zkb]
        public IfcProfileDef EndProfile
        {
            get
            {
                return endProfile;
            }
            set
            {
                endProfile = value;
            }
        }
        #endregion


        #region Functions
        #endregion
        #endregion
    }
}
