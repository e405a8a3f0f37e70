using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcOutlet : IfcFlowTerminal
	{
		private IfcOutletTypeEnum? predefinedType = default(IfcOutletTypeEnum?);
		[zkb]
		public IfcOutletTypeEnum? PredefinedType
		{
			get { return this.predefinedType; }
			set { this.predefinedType = value; }
		}
	}
}
