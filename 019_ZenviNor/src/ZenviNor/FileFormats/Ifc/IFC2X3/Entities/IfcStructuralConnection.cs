using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcStructuralConnection : IfcStructuralItem
	{
		private IfcBoundaryCondition appliedCondition;

		[zkb]
		public IfcBoundaryCondition AppliedCondition
		{
			get
			{
				return appliedCondition;
			}
			set
			{
				appliedCondition = value;
			}
		}

		private bool IsConnectingMemberRelation(IfcRelConnectsStructuralMember relation)
		{
			if (relation.RelatedStructuralConnection is null)
			{
				return false;
			}
			return relation.RelatedStructuralConnection.Equals(this);
		}
	}
}
