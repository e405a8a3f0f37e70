namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcActorRole4X3 : IfcEntityBase
    {
        private IfcRoleEnum4X3? role;

        private IfcLabel4X3 userDefinedRole;

        private IfcText4X3 description;

        [EntityAttribute]
        public IfcRoleEnum4X3? Role
        {
            get
            {
                return this.role;
            }

            set
            {
                this.role = value;
            }
        }

        [EntityAttribute]
        public IfcLabel4X3 UserDefinedRole
        {
            get
            {
                return this.userDefinedRole;
            }

            set
            {
                this.userDefinedRole = value;
            }
        }

        [EntityAttribute]
        public IfcText4X3 Description
        {
            get
            {
                return this.description;
            }

            set
            {
                this.description = value;
            }
        }

        private bool IsRelatedResource(IfcExternalReferenceRelationship4X3 relationship)
        {
            if (relationship.RelatedResourceObjects != null)
            {
                return relationship.RelatedResourceObjects.Select<object>(
                    (IfcResourceObjectSelect4X3 ro) =>
                {
                    return ro.Value;
                }).Contains(this);
            }

            return false;
        }
    }
}
