namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Runtime.InteropServices;
    /// <summary>
    /// IFC4X3 entity that is represented by IfcPersonAndOrganization.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcPersonAndOrganization4X3 : IfcEntityBase
    {
        private IfcPerson4X3 thePerson;

        private IfcOrganization4X3 theOrganization;

        private IfcCollection<IfcActorRole4X3> roles;

        /// <summary>
        /// Gets or sets the ThePerson property value.
        /// </summary>
        [EntityAttribute]
        public IfcPerson4X3 ThePerson
        {
            get
            {
                return this.thePerson;
            }
            set
            {
                this.thePerson = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the TheOrganization property value.
        /// </summary>
        [EntityAttribute]
        public IfcOrganization4X3 TheOrganization
        {
            get
            {
                return this.theOrganization;
            }
            set
            {
                this.theOrganization = value;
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
    }
}
