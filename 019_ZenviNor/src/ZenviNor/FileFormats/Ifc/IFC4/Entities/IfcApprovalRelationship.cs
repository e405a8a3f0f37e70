using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcApprovalRelationship : IfcResourceLevelRelationship
    {
        private IfcApproval __RelatingApproval;

        private IfcCollection<IfcApproval> __RelatedApprovals;


        [global::Ifc4PropertyTypeAttribute]
        public IfcApproval RelatingApproval { get { return this.__RelatingApproval; } set { this.__RelatingApproval = value; } }

        [global::Ifc4PropertyTypeAttribute]
        [IfcCollectionDefinformationAttribute(ItemType = typeof(IfcApproval))]
        public IfcCollection<IfcApproval> RelatedApprovals { get { return this.__RelatedApprovals; } set { this.__RelatedApprovals = value; } }
    }
}
