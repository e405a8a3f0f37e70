using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcApproval : IfcEntityBase
    {
        private IfcIdentifier __Identifier;

        private IfcLabel __Name;

        private IfcText __Description;

        private IfcDateTime __TimeOfApproval;

        private IfcLabel __Status;

        private IfcLabel __Level;

        private IfcText __Qualifier;

        private IfcActorSelect __RequestingApproval;

        private IfcActorSelect __GivingApproval;

        [global::Ifc4PropertyTypeAttribute]
        public IfcIdentifier Identifier { get { return this.__Identifier; } set { this.__Identifier = value; } }

        [global::Ifc4PropertyTypeAttribute]
        public IfcLabel Name { get { return this.__Name; } set { this.__Name = value; } }

        [global::Ifc4PropertyTypeAttribute]
        public IfcText Description { get { return this.__Description; } set { this.__Description = value; } }

        [global::Ifc4PropertyTypeAttribute]
        public IfcDateTime TimeOfApproval { get { return this.__TimeOfApproval; } set { this.__TimeOfApproval = value; } }

        [global::Ifc4PropertyTypeAttribute]
        public IfcLabel Status { get { return this.__Status; } set { this.__Status = value; } }

        [global::Ifc4PropertyTypeAttribute]
        public IfcLabel Level { get { return this.__Level; } set { this.__Level = value; } }

        [global::Ifc4PropertyTypeAttribute]
        public IfcText Qualifier { get { return this.__Qualifier; } set { this.__Qualifier = value; } }

        [global::Ifc4PropertyTypeAttribute]
        public IfcActorSelect RequestingApproval { get { return this.__RequestingApproval; } set { this.__RequestingApproval = value; } }

        [global::Ifc4PropertyTypeAttribute]
        public IfcActorSelect GivingApproval { get { return this.__GivingApproval; } set { this.__GivingApproval = value; } }

        /// Methods of IfcApproval

        private bool IsReferencedBy(IfcExternalReferenceRelationship relationship)
        {
            if (relationship.RelatedResourceObjects != null)
            {
                return relationship.RelatedResourceObjects
                    .Select<object>(new IfcSelect<IfcResourceObjectSelect, object>(item => item.Value))
                    .Contains(this);
            }
            return false;
        }

        private bool IsAssociatedBy(IfcRelAssociatesApproval relationship)
        {
            if ((object)relationship.RelatingApproval == null)
            {
                return false;
            }
            return relationship.RelatingApproval.Equals(this);
        }

        private bool IsResourceApprovalOf(IfcResourceApprovalRelationship relationship)
        {
            if ((object)relationship.RelatingApproval == null)
            {
                return false;
            }
            return relationship.RelatingApproval.Equals(this);
        }

        private bool IsRelatedApprovalIn(IfcApprovalRelationship relationship)
        {
            if (relationship.RelatedApprovals == null)
            {
                return false;
            }
            return relationship.RelatedApprovals.Contains(this);
        }

        private bool IsRelatingApprovalIn(IfcApprovalRelationship relationship)
        {
            if ((object)relationship.RelatingApproval == null)
            {
                return false;
            }
            return relationship.RelatingApproval.Equals(this);
        }
    }
}
