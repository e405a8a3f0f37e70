namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcAddress4X3 : IfcEntityBase
    {
        private IfcAddressTypeEnum4X3? purpose;

        private IfcText4X3 description;

        private IfcLabel4X3 userDefinedPurpose;

        [EntityAttribute]
        public IfcAddressTypeEnum4X3? Purpose
        {
            get
            {
                return this.purpose;
            }

            set
            {
                this.purpose = value;
            }
        }

        [EntityAttribute]
        public IfcText4X3 Description
        {
            get
            {
                return this.description;
            }

            set
            {
                this.description = value;
            }
        }

        [EntityAttribute]
        public IfcLabel4X3 UserDefinedPurpose
        {
            get
            {
                return this.userDefinedPurpose;
            }

            set
            {
                this.userDefinedPurpose = value;
            }
        }

        private bool IsAddressOfPerson(IfcPerson4X3 person)
        {
            if (person.Addresses != null)
            {
                return person.Addresses.Contains(this);
            }

            return false;
        }

        private bool IsAddressOfOrganization(IfcOrganization4X3 organization)
        {
            if (organization.Addresses != null)
            {
                return organization.Addresses.Contains(this);
            }

            return false;
        }
    }
}
