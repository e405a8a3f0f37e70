namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Runtime.InteropServices;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    /// <summary>
    /// IFC4X3 entity that is represented by IfcPerson.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcPerson4X3 : IfcEntityBase
    {
        private IfcIdentifier4X3 identification;

        private IfcLabel4X3 familyName;

        private IfcLabel4X3 givenName;

        private IfcCollection<IfcLabel4X3> middleNames;

        private IfcCollection<IfcLabel4X3> prefixTitles;

        private IfcCollection<IfcLabel4X3> suffixTitles;

        private IfcCollection<IfcActorRole4X3> roles;

        private IfcCollection<IfcAddress4X3> addresses;

        /// <summary>
        /// Gets or sets the Identification property value.
        /// </summary>
        [EntityAttribute]
        public IfcIdentifier4X3 Identification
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
        
        /// <summary>
        /// Gets or sets the FamilyName property value.
        /// </summary>
        [EntityAttribute]
        public IfcLabel4X3 FamilyName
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
        
        /// <summary>
        /// Gets or sets the GivenName property value.
        /// </summary>
        [EntityAttribute]
        public IfcLabel4X3 GivenName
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
        
        /// <summary>
        /// Gets or sets the MiddleNames property value.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcLabel4X3))]
        public IfcCollection<IfcLabel4X3> MiddleNames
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
        
        /// <summary>
        /// Gets or sets the PrefixTitles property value.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcLabel4X3))]
        public IfcCollection<IfcLabel4X3> PrefixTitles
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
        
        /// <summary>
        /// Gets or sets the SuffixTitles property value.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcLabel4X3))]
        public IfcCollection<IfcLabel4X3> SuffixTitles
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
        
        /// <summary>
        /// Gets or sets the Roles property value.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcActorRole4X3))]
        public IfcCollection<IfcActorRole4X3> Roles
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
        
        /// <summary>
        /// Gets or sets the Addresses property value.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcAddress4X3))]
        public IfcCollection<IfcAddress4X3> Addresses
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
        
        private bool EqualsToPerson(IfcPersonAndOrganization4X3 person)
        {
            if (person.ThePerson != null)
            {
                return person.ThePerson.Equals(this);
            }
            else
            {
                return false;
            }
        }
    }
}
