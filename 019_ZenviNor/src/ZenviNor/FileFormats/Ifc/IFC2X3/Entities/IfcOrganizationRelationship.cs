namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;


    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcOrganizationRelationship : IfcEntityBase
    {
        #region Fields
        private IfcLabel name;
        private IfcText description;
        private IfcOrganization relatingOrganization;
        private IfcCollection<IfcOrganization> relatedOrganizations;
        #endregion

        #region Properties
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
        public IfcOrganization RelatingOrganization
        {
            get { return this.relatingOrganization;  }
            set { this.relatingOrganization = value;  }
        }

        [StepField]
        [StepCollectionItem(ItemType = typeof(IfcOrganization))]
        public IfcCollection<IfcOrganization> RelatedOrganizations
        {
            get { return this.relatedOrganizations;  }
            set { this.relatedOrganizations = value;  }
        }
        #endregion
    }
}
