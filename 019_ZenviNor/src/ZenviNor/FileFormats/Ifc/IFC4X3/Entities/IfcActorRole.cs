namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    using System;
    using System.CodeDom.Compiler;
    using System.Linq;

    /// <summary>Functional capacity of an actor in relation to either a management, production, operational or maintenance capacity, or the definition of a range of engineering activities. An actor role indicates the combination of product resource (Roles) or process function (Capacities) responsibilies. This could be described as a position. The Role (PsetResponsibilityReference) and Capacity (PsetCapacityReference) of the actor could be identified using a property set reference. An account code could be linked through the tag (typically used for actor account code).</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcActorRole : IfcEntityBase
    {
        private IfcRoleEnum? role;
        private IfcLabel userDefinedRole;
        private IfcText description;

        /// <summary>Identifies the function of the actor.</summary>
        [EntityAttribute]
        public IfcRoleEnum? Role
        {
            get => this.role;
            set => this.role = value;
        }

        /// <summary>User defined function.&lt;br&gt;In addition to the generic role name, a user defined description may be assigned, such as Superintend, Manage, or Install.</summary>
        [EntityAttribute]
        public IfcLabel UserDefinedRole
        {
            get => this.userDefinedRole;
            set => this.userDefinedRole = value;
        }

        /// <summary>Description that clarifies the role of the actor.</summary>
        [EntityAttribute]
        public IfcText Description
        {
            get => this.description;
            set => this.description = value;
        }

        private bool IsRelatedResourceObject(IfcExternalReferenceRelationship relationship)
        {
            if (relationship.RelatedResourceObjects != null)
            {
                return relationship.RelatedResourceObjects.Select((x) => (object)x.Value).Contains(this);
            }

            return false;
        }
    }
}
