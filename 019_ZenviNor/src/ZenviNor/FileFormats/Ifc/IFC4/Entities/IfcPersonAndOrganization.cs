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
    using System.CodeDom.Compiler;

    /// <summary>
    /// IfcPersonAndOrganization
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPersonAndOrganization : IfcEntityBase
    {
        private IfcPerson thePerson;
        private IfcOrganization theOrganization;
        private IfcCollection<IfcActorRole> roles;

        [IfcEntityMemberAttribute]
        public IfcPerson ThePerson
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

        [IfcEntityMemberAttribute]
        public IfcOrganization TheOrganization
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
    }
}
