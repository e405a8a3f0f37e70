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
    /// IfcOwnerHistory
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcOwnerHistory : IfcEntityBase
    {
        private IfcPersonAndOrganization owningUser;
        private IfcApplication owningApplication;
        private IfcStateEnum? state;
        private IfcChangeActionEnum? changeAction;
        private IfcTimeStamp lastModifiedDate;
        private IfcPersonAndOrganization lastModifyingUser;
        private IfcApplication lastModifyingApplication;
        private IfcTimeStamp creationDate;

        [IfcEntityMemberAttribute]
        public IfcPersonAndOrganization OwningUser
        {
            get
            {
                return this.owningUser;
            }

            set
            {
                this.owningUser = value;
            }
        }

        [IfcEntityMemberAttribute]
        public IfcApplication OwningApplication
        {
            get
            {
                return this.owningApplication;
            }

            set
            {
                this.owningApplication = value;
            }
        }

        [IfcEntityMemberAttribute]
        public IfcStateEnum? State
        {
            get
            {
                return this.state;
            }

            set
            {
                this.state = value;
            }
        }

        [IfcEntityMemberAttribute]
        public IfcChangeActionEnum? ChangeAction
        {
            get
            {
                return this.changeAction;
            }

            set
            {
                this.changeAction = value;
            }
        }

        [IfcEntityMemberAttribute]
        public IfcTimeStamp LastModifiedDate
        {
            get
            {
                return this.lastModifiedDate;
            }

            set
            {
                this.lastModifiedDate = value;
            }
        }

        [IfcEntityMemberAttribute]
        public IfcPersonAndOrganization LastModifyingUser
        {
            get
            {
                return this.lastModifyingUser;
            }

            set
            {
                this.lastModifyingUser = value;
            }
        }

        [IfcEntityMemberAttribute]
        public IfcApplication LastModifyingApplication
        {
            get
            {
                return this.lastModifyingApplication;
            }

            set
            {
                this.lastModifyingApplication = value;
            }
        }

        [IfcEntityMemberAttribute]
        public IfcTimeStamp CreationDate
        {
            get
            {
                return this.creationDate;
            }

            set
            {
                this.creationDate = value;
            }
        }
    }
}
