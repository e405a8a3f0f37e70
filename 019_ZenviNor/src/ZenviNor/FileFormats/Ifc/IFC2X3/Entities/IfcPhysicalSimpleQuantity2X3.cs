using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public abstract class IfcPhysicalSimpleQuantity2X3 : IfcPhysicalQuantity2X3
{
	private IfcNamedUnit2X3 unit;

	[EntityAttribute]
	public IfcNamedUnit2X3 Unit
	{
		get
		{
			return unit;
		}
		set
		{
			unit = value;
		}
	}
}
