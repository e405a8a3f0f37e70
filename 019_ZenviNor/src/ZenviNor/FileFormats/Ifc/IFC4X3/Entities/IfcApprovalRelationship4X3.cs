using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcApprovalRelationship4X3 : IfcResourceLevelRelationship4X3
	{
        [EntityAttribute]
        public IfcApproval4X3 RelatingApproval { get; set; }
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcApproval4X3))]
		public IfcCollection<IfcApproval4X3> RelatedApprovals { get; set; }
	}
}
