namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Runtime.InteropServices;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    /// <summary>
    /// IFC4X3 entity that is represented by IfcOwnerHistory.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcOwnerHistory4X3 : IfcEntityBase
    {
        private IfcPersonAndOrganization4X3 owningUser;

        private IfcApplication4X3 owningApplication;

        private System.Nullable<IfcStateEnum4X3> state;

        private System.Nullable<IfcChangeActionEnum4X3> changeAction;

        private IfcTimeStamp4X3 lastModifiedDate;

        private IfcPersonAndOrganization4X3 lastModifyingUser;

        private IfcApplication4X3 lastModifyingApplication;

        private IfcTimeStamp4X3 creationDate;

        /// <summary>
        /// Gets or sets the OwningUser property value.
        /// </summary>
        [EntityAttribute]
        public IfcPersonAndOrganization4X3 OwningUser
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
        
        /// <summary>
        /// Gets or sets the OwningApplication property value.
        /// </summary>
        [EntityAttribute]
        public IfcApplication4X3 OwningApplication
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
        
        /// <summary>
        /// Gets or sets the State property value.
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcStateEnum4X3> State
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
        
        /// <summary>
        /// Gets or sets the ChangeAction property value.
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcChangeActionEnum4X3> ChangeAction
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
        
        /// <summary>
        /// Gets or sets the LastModifiedDate property value.
        /// </summary>
        [EntityAttribute]
        public IfcTimeStamp4X3 LastModifiedDate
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
        
        /// <summary>
        /// Gets or sets the LastModifyingUser property value.
        /// </summary>
        [EntityAttribute]
        public IfcPersonAndOrganization4X3 LastModifyingUser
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
        
        /// <summary>
        /// Gets or sets the LastModifyingApplication property value.
        /// </summary>
        [EntityAttribute]
        public IfcApplication4X3 LastModifyingApplication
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
        
        /// <summary>
        /// Gets or sets the CreationDate property value.
        /// </summary>
        [EntityAttribute]
        public IfcTimeStamp4X3 CreationDate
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
