using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// The entity IfcPerson, together with the entity IfcOrganization and IfcPersonAndOrganization can be used to identify the responsibility of a person (acting in a role) for the management of an IfcRoot object.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Definition from ISO/CD 10303-221:2005: An entity that represents information relating to a person.
    /// </para>
    /// <para>
    /// HISTORY: New entity in IFC2X2. Addresses has been made optional in IFC2X3.
    /// </para>
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPerson : IfcEntityBase
    {
        private IfcIdentifier id;
        private IfcLabel familyName;
        private IfcLabel givenName;
        private IfcCollection<IfcLabel> middleNames;
        private IfcCollection<IfcLabel> prefixTitles;
        private IfcCollection<IfcLabel> suffixTitles;
        private IfcCollection<IfcActorRole> roles;
        private IfcCollection<IfcAddress> addresses;

        /// <summary>
        /// Optionally assigned identifier for the person.
        /// </summary>
        [zkb]
        public IfcIdentifier Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// Family name of the person.
        /// </summary>
        [zkb]
        public IfcLabel FamilyName
        {
            get { return this.familyName; }
            set { this.familyName = value; }
        }

        /// <summary>
        /// Given name of the person.
        /// </summary>
        [zkb]
        public IfcLabel GivenName
        {
            get { return this.givenName; }
            set { this.givenName = value; }
        }

        /// <summary>
        /// Middle names of the person.
        /// </summary>
        [zkb]
        [yzj(fsyq = typeof(IfcLabel))]
        public IfcCollection<IfcLabel> MiddleNames
        {
            get { return this.middleNames; }
            set { this.middleNames = value; }
        }

        /// <summary>
        /// Title names to precede the person's name.
        /// </summary>
        [zkb]
        [yzj(fsyq = typeof(IfcLabel))]
        public IfcCollection<IfcLabel> PrefixTitles
        {
            get { return this.prefixTitles; }
            set { this.prefixTitles = value; }
        }

        /// <summary>
        /// Title names to follow the person's name.
        /// </summary>
        [zkb]
        [yzj(fsyq = typeof(IfcLabel))]
        public IfcCollection<IfcLabel> SuffixTitles
        {
            get { return this.suffixTitles; }
            set { this.suffixTitles = value; }
        }

        /// <summary>
        /// Role or roles played by the person.
        /// </summary>
        [zkb]
        [yzj(fsyq = typeof(IfcActorRole))]
        public IfcCollection<IfcActorRole> Roles
        {
            get { return this.roles; }
            set { this.roles = value; }
        }

        /// <summary>
        /// An address associated with the person.
        /// </summary>
        [zkb]
        [yzj(fsyq = typeof(IfcAddress))]
        public IfcCollection<IfcAddress> Addresses
        {
            get { return this.addresses; }
            set { this.addresses = value; }
        }

        /// <summary>
        /// The inverse relationship to the IfcPersonAndOrganization that refers to this IfcPerson.
        /// </summary>
        private Boolean IsPersonOf(IfcPersonAndOrganization personAndOrganization)
        {
            return personAndOrganization.ThePerson != null && personAndOrganization.ThePerson.Equals(this);
        }

    }

}
