namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using System.CodeDom.Compiler;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using Types;
	using ZenviNor.FileFormats.Ifc.Serialization.Attributes;

	/// <summary>
	/// Definition from IFC4X3.
	/// </summary>
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcApprovalRelationship : IfcResourceLevelRelationship
	{
		private IfcApproval fiep;
		private IfcCollection<IfcApproval> fieq;

		[AttributeAttribute]
		public IfcApproval RelatingApproval
		{
			get
			{
			    return this.fiep;
			}
			set
			{
			    this.fiep = value;
			}
		}

		[AttributeAttribute]
		[CollectionDefiningTypeAttribute(DefiningType = typeof(IfcApproval))]
		public IfcCollection<IfcApproval> RelatedApprovals
		{
			get
			{
			    return this.fieq;
			}
			set
			{
			    this.fieq = value;
			}
		}
	}
}
