using System;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines all the invocations of alterations, and in some cases is the only historical record of that a product instance exists(e.g. a structural grid). The attributes are assigned by the providing application.
    /// </summary>
    /// <remarks>
    /// NOTE: IfcPerson and IfcOrganization can only be assigned as owner using the IfcPersonAndOrganization. However, the assignment of an IfcPerson or IfcOrganization as owner to an entity may be obtained through additional relationships(e.g. an IfcWorkOrder) which relate the owned(or linked) instance to a specific IfcPerson or IfcOrganization, which in turn can be related to one or many IfcPersonAndOrganization. These additional relationships may each require an instance of IfcOwnerHistory. The allocation of IfcOwnerHistory is assigned as Ifc object is used, and, is fully determined by the project's IT infrastructure and process requirements.
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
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

        /// <summary>
        /// Person and Organization (Id) who owns the Ifc Object.
        /// </summary>
        [zkb]
        public IfcPersonAndOrganization OwningUser
        {
            get { return this.owningUser; }
            set { this.owningUser = value; }
        }

        /// <summary>
        /// Identification of the application that was used to create the Ifc Object.
        /// </summary>
        [zkb]
        public IfcApplication OwningApplication
        {
            get { return this.owningApplication; }
            set { this.owningApplication = value; }
        }

        /// <summary>
        /// Status of the Ifc object, whether it is e.g. planned or as-built.
        /// </summary>
        [zkb]
        public IfcStateEnum? State
        {
            get { return this.state; }
            set { this.state = value; }
        }

        /// <summary>
        /// Declaration of the state of the Ifc object, whether it has been created, modified, or deleted .
        /// </summary>
        [zkb]
        public IfcChangeActionEnum? ChangeAction
        {
            get { return this.changeAction; }
            set { this.changeAction = value; }
        }

        /// <summary>
        /// Data of the last modification.
        /// </summary>
        [zkb]
        public IfcTimeStamp LastModifiedDate
        {
            get { return this.lastModifiedDate; }
            set { this.lastModifiedDate = value; }
        }

        /// <summary>
        /// Person and Organization (Id) who last modified the Ifc Object.
        /// </summary>
        [zkb]
        public IfcPersonAndOrganization LastModifyingUser
        {
            get { return this.lastModifyingUser; }
            set { this.lastModifyingUser = value; }
        }

        /// <summary>
        /// Identification of the application that was last used to modify the IFC Object.
        /// </summary>
        [zkb]
        public IfcApplication LastModifyingApplication
        {
            get { return this.lastModifyingApplication; }
            set { this.lastModifyingApplication = value; }
        }

        /// <summary>
        /// Data of the Ifc Object creation in the sense of being it ready to be committed for external use by whom ever he is authorized to.
        /// </summary>
        [zkb]
        public IfcTimeStamp CreationDate
        {
            get { return this.creationDate; }
            set { this.creationDate = value; }
        }

    }

}
