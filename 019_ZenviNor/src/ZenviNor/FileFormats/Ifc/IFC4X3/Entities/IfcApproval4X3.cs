using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcApproval4X3 : IfcEntityBase
	{

        [EntityAttribute]
		public IfcIdentifier4X3 Identifier { get; set; }
        [EntityAttribute]
		public IfcLabel4X3 Name { get; set; }
        [EntityAttribute]
		public IfcText4X3 Description { get; set; }
        [EntityAttribute]
		public IfcDateTime4X3 TimeOfApproval { get; set; }
        [EntityAttribute]
		public IfcLabel4X3 Status { get; set; }
        [EntityAttribute]
		public IfcLabel4X3 Level { get; set; }
        [EntityAttribute]
		public IfcText4X3 Qualifier { get; set; }
        [EntityAttribute]
		public IfcActorSelect4X3 RequestingApproval { get; set; }
        [EntityAttribute]
		public IfcActorSelect4X3 GivingApproval { get; set; }
        bool CanBeReferencedBy_IfcExternalReference_Relates(IfcExternalReferenceRelationship4X3 @this)
        {
            return @this.RelatedResourceObjects?.Select(temp => temp.Value).Contains(this) ?? false;
        }
        bool HasAssociates(IfcRelAssociatesApproval4X3 @this)
        {
			return @this.RelatingApproval != null && @this.RelatingApproval.Equals(this);
		}
        bool HasApprovedObjects(IfcResourceApprovalRelationship4X3 @this)
        {
            return @this.RelatingApproval != null && @this.RelatingApproval.Equals(this);
		}
        bool IsRelatedWith(IfcApprovalRelationship4X3 @this)
        {
			return @this.RelatedApprovals != null && @this.RelatedApprovals.Contains(this);
		}
        bool RelatesTo(IfcApprovalRelationship4X3 @this)
        {
			return @this.RelatingApproval != null && @this.RelatingApproval.Equals(this);
		}
    }
}
