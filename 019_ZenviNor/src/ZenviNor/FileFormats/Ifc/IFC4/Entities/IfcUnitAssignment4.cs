using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcUnitAssignment4 : IfcEntityBase
	{
		private IfcCollection<Ifc.IFC4.Types.IfcUnit4> units;

		[EntityAttribute]
		[TypeReference(TargetType = typeof(Ifc.IFC4.Types.IfcUnit4))]
		public IfcCollection<Ifc.IFC4.Types.IfcUnit4> Units
		{
			get
			{
				return units;
			}
			set
			{
				units = value;
			}
		}
	}
}
