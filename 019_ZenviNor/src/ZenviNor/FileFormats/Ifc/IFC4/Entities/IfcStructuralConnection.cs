using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

#pragma warning disable 1591
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcStructuralConnection : IfcStructuralItem
	{
		private IfcBoundaryCondition appliedCondition;

		[zkb]
		public IfcBoundaryCondition AppliedCondition
		{
			get { return appliedCondition;}
			set { appliedCondition = value;}
		}

		// INVERSE PROPERTIES

		private bool IsConnectedToThis(IfcRelConnectsStructuralMember relation)
		{
			if((relation.RelatedStructuralConnection != null))
			{
				return relation.RelatedStructuralConnection.Equals(this);
			}
			else
			{
				return false;
			}
		}
	}
}
