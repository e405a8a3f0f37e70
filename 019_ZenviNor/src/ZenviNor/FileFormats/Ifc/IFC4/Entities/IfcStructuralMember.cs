namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.SchemaMetadata;
using System;
using System.Linq.Expressions;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcStructuralMember : IfcStructuralItem
	{
		private bool IsRelatingMemberOf(IfcRelConnectsStructuralMember relation)
		{
			if ((object)relation.RelatingStructuralMember == null)
			{
				return false;
			}
			return relation.RelatingStructuralMember.Equals((object)this);
		}
	}
}
