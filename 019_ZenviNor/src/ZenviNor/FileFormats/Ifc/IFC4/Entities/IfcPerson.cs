namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor;
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Reader;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Writer;
    using System;
    using System.CodeDom.Compiler;

    /// <summary>
    /// IfcPerson
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPerson : IfcEntityBase
    {
        private IfcIdentifier identification;
        private IfcLabel familyName;
        private IfcLabel givenName;
        private IfcCollection<IfcLabel> middleNames;
        private IfcCollection<IfcLabel> prefixTitles;
        private IfcCollection<IfcLabel> suffixTitles;
        private IfcCollection<IfcActorRole> roles;
        private IfcCollection<IfcAddress> addresses;

        [IfcEntityMemberAttribute]
        public IfcIdentifier Identification
        {
            get
            {
                return this.identification;
            }

            set
            {
                this.identification = value;
            }
        }

        [IfcEntityMemberAttribute]
        public IfcLabel FamilyName
        {
            get
            {
                return this.familyName;
            }

            set
            {
                this.familyName = value;
            }
        }

        [IfcEntityMemberAttribute]
        public IfcLabel GivenName
        {
            get
            {
                return this.givenName;
            }

            set
            {
                this.givenName = value;
            }
        }

        [IfcEntityMemberAttribute]
        [IfcAttribute(SelectType = typeof(IfcLabel))]
        public IfcCollection<IfcLabel> MiddleNames
        {
            get
            {
                return this.middleNames;
            }

            set
            {
                this.middleNames = value;
            }
        }

        [IfcEntityMemberAttribute]
        [IfcAttribute(SelectType = typeof(IfcLabel))]
        public IfcCollection<IfcLabel> PrefixTitles
        {
            get
            {
                return this.prefixTitles;
            }

            set
            {
                this.prefixTitles = value;
            }
        }

        [IfcEntityMemberAttribute]
        [IfcAttribute(SelectType = typeof(IfcLabel))]
        public IfcCollection<IfcLabel> SuffixTitles
        {
            get
            {
                return this.suffixTitles;
            }

            set
            {
                this.suffixTitles = value;
            }
        }

        [IfcEntityMemberAttribute]
        [IfcAttribute(SelectType = typeof(IfcActorRole))]
        public IfcCollection<IfcActorRole> Roles
        {
            get
            {
                return this.roles;
            }

            set
            {
                this.roles = value;
            }
        }

        [IfcEntityMemberAttribute]
        [IfcAttribute(SelectType = typeof(IfcAddress))]
        public IfcCollection<IfcAddress> Addresses
        {
            get
            {
                return this.addresses;
            }

            set
            {
                this.addresses = value;
            }
        }

        bool IsPersonOf(IfcPersonAndOrganization personAndOrganization)
        {
            if (personAndOrganization.ThePerson != null)
            {
                var personref = personAndOrganization.ThePerson;
                return personref.Equals(this);
            }

            return false;
        }
    }
}
