using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcStructuralAction : IfcStructuralActivity
	{
		private bool destabilizingLoad;

		private IfcStructuralReaction causedBy;

		[zkb]
		public bool DestabilizingLoad
		{
			get
			{
				return destabilizingLoad;
			}
			set
			{
				destabilizingLoad = value;
			}
		}

		[zkb]
		public IfcStructuralReaction CausedBy
		{
			get
			{
				return causedBy;
			}
			set
			{
				causedBy = value;
			}
		}
	}
}
