using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcStructuralActivity : IfcProduct
	{
		private IfcStructuralLoad appliedLoad;

		private System.Nullable<IfcGlobalOrLocalEnum> globalOrLocal;

		[zkb]
		public IfcStructuralLoad AppliedLoad
		{
			get
			{
				return appliedLoad;
			}
			set
			{
				appliedLoad = value;
			}
		}

		[zkb]
		public System.Nullable<IfcGlobalOrLocalEnum> GlobalOrLocal
		{
			get
			{
				return globalOrLocal;
			}
			set
			{
				globalOrLocal = value;
			}
		}

		private bool IsConnectingRelation(IfcRelConnectsStructuralActivity relation)
		{
			return relation.RelatedStructuralActivity.Equals(this);
		}
	}
}
