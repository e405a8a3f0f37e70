using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// The entity IfcPersonAndOrganization is used to identify the responsibility of a person (within an organization, both acting in a certain role) for the management of an IfcRoot object.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Definition from ISO/CD 10303-221:2005: An entity that represents information relating to a person affiliated with an organization.
    /// </para>
    /// <para>
    /// HISTORY: New entity in IFC2X2
    /// </para>
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPersonAndOrganization : IfcEntityBase
    {
        private IfcPerson thePerson;
        private IfcOrganization theOrganization;
        private IfcCollection<IfcActorRole> roles;

        /// <summary>
        /// The person associated with the role.
        /// </summary>
        [zkb]
        public IfcPerson ThePerson
        {
            get { return this.thePerson; }
            set { this.thePerson = value; }
        }

        /// <summary>
        /// The organization associated with the role.
        /// </summary>
        [zkb]
        public IfcOrganization TheOrganization
        {
            get { return this.theOrganization; }
            set { this.theOrganization = value; }
        }

        /// <summary>
        /// Roles played by the combination of a person within an organization.
        /// </summary>
        [zkb]
        [yzj(fsyq = typeof(IfcActorRole))]
        public IfcCollection<IfcActorRole> Roles
        {
            get { return this.roles; }
            set { this.roles = value; }
        }

    }

}
