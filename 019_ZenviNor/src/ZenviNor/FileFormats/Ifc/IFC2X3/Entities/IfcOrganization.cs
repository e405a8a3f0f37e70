namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;


    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcOrganization : IfcEntityBase
    {
        #region Fields
        private IfcIdentifier id;
        private IfcLabel name;
        private IfcText description;
        private IfcCollection<IfcActorRole> roles;
        private IfcCollection<IfcAddress> addresses;
        #endregion

        #region Properties
        [StepField]
        public IfcIdentifier Id
        {
            get { return this.id;  }
            set { this.id = value;  }
        }

        [StepField]
        public IfcLabel Name
        {
            get { return this.name;  }
            set { this.name = value;  }
        }

        [StepField]
        public IfcText Description
        {
            get { return this.description;  }
            set { this.description = value;  }
        }

        [StepField]
        [StepCollectionItem(ItemType = typeof(IfcActorRole))]
        public IfcCollection<IfcActorRole> Roles
        {
            get { return this.roles;  }
            set { this.roles = value;  }
        }

        [StepField]
        [StepCollectionItem(ItemType = typeof(IfcAddress))]
        public IfcCollection<IfcAddress> Addresses
        {
            get { return this.addresses;  }
            set { this.addresses = value;  }
        }
        #endregion
        #region ReversedAttributes API

        private bool IsIsolatedOfRelatedOrganizations(IfcOrganizationRelationship organizationRelationship)
        {
            if (organizationRelationship.RelatedOrganizations != null)
            {
                return organizationRelationship.RelatedOrganizations.Contains(this);
            }
            return false;
        }

        private bool IsIsolatedOfRelatingOrganization(IfcOrganizationRelationship organizationRelationship)
        {
            if (organizationRelationship.RelatingOrganization != null)
            {
                return organizationRelationship.RelatingOrganization.Equals(this);
            }
            return false;
        }

        private bool IsIsolatedOfTheOrganization(IfcPersonAndOrganization personAndOrganization)
        {
            if (personAndOrganization.TheOrganization != null)
            {
                return personAndOrganization.TheOrganization.Equals(this);
            }
            return false;
        }
        #endregion
    }
}
