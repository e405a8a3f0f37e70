using IfcUnit = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcUnit;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcUnitAssignment : IfcEntityBase
{
	private IfcCollection<IfcUnit> units;

	[zkb]
	[yzj(fsyq = typeof(IfcUnit))]
	public IfcCollection<IfcUnit> Units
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
