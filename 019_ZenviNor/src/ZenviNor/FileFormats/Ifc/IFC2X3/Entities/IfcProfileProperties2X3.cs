using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// IfcProfileProperties provides a base class for the definition of profile properties. See
    /// <see cref="T:ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProperty2X3" />
    ///  for more information about the basic property concept.
    /// For more specialized profile property definitions additional subtypes of IfcProfileProperties may be defined.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcProfileProperties2X3 : IfcEntityBase
    {
        private IfcLabel2X3 profileName;
        private IfcProfileDef2X3 profileDefinition;

        /// <summary>
        /// The identifying name for the definition associated with this profile property.
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 ProfileName
        {
            get
            {
                return this.profileName;
            }
            set
            {
                this.profileName = value;
            }
        }

        /// <summary>
        /// Reference to the profile definition to which these properties apply.
        /// </summary>
        [EntityAttribute]
        public IfcProfileDef2X3 ProfileDefinition
        {
            get
            {
                return this.profileDefinition;
            }
            set
            {
                this.profileDefinition = value;
            }
        }
    }
}
