namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    using System;
    using System.CodeDom.Compiler;
    using System.Linq;

    /// <summary>&lt;p&gt;Physical or postal address used to postally locate or describe a building (facility), site, person or organization.&lt;/p&gt;:&lt;p&gt;The entity IfcAddress is an abstract supertype of IfcTelecomAddress and IfcPostalAddress. It shall be exactly one of those two entities, no further subtypes are allowed.&lt;/p&gt;</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcAddress : IfcEntityBase
    {
        private IfcAddressTypeEnum? purpose;
        private IfcText description;
        private IfcLabel userDefinedPurpose;

        /// <summary>A type or indication of the purpose for which the address is used, in an enumerated list.</summary>
        [EntityAttribute]
        public IfcAddressTypeEnum? Purpose
        {
            get => this.purpose;
            set => this.purpose = value;
        }

        /// <summary>A note or other description of the address.</summary>
        [EntityAttribute]
        public IfcText Description
        {
            get => this.description;
            set => this.description = value;
        }

        /// <summary>A user defined purpose of the address.</summary>
        [EntityAttribute]
        public IfcLabel UserDefinedPurpose
        {
            get => this.userDefinedPurpose;
            set => this.userDefinedPurpose = value;
        }

        private bool IsPersonAddress(IfcPerson person)
        {
            if (person.Addresses != null)
            {
                return person.Addresses.Contains(this);
            }

            return false;
        }

        private bool IsOrganizationAddress(IfcOrganization organization)
        {
            if (organization.Addresses != null)
            {
                return organization.Addresses.Contains(this);
            }

            return false;
        }
    }
}
