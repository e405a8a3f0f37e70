using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

#pragma warning disable 1591
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcStructuralActivity : IfcProduct
	{
		private IfcStructuralLoad appliedLoad;
		private Nullable<IfcGlobalOrLocalEnum> globalOrLocal;

		[zkb]
		public IfcStructuralLoad AppliedLoad
		{
			get { return appliedLoad;}
			set { appliedLoad = value;}
		}

		[zkb]
		public Nullable<IfcGlobalOrLocalEnum> GlobalOrLocal
		{
			get { return globalOrLocal;}
			set { globalOrLocal = value;}
		}

		// INVERSE PROPERTIES

		private bool IsAssignedToThis(IfcRelConnectsStructuralActivity relation)
		{
			if((relation.RelatedStructuralActivity != null))
			{
				return relation.RelatedStructuralActivity.Equals(this);
			}
			else
			{
				return false;
			}
		}
	}
}
