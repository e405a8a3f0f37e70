using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcOccupant : IfcActor
	{
		private IfcOccupantTypeEnum? predefinedType = default(IfcOccupantTypeEnum?);
		[zkb]
		public IfcOccupantTypeEnum? PredefinedType
		{
			get { return this.predefinedType; }
			set { this.predefinedType = value; }
		}
	}
}
