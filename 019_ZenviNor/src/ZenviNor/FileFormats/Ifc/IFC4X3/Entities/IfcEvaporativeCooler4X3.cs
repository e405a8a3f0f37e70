using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Numerics;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcEvaporativeCooler4X3 : IfcEnergyConversionDevice4X3
{
	private IfcEvaporativeCoolerTypeEnum4X3? PredefinedType_;

	[EntityAttribute]
	public IfcEvaporativeCoolerTypeEnum4X3? PredefinedType
	{
		get
		{
			return PredefinedType_;
		}
		set
		{
			PredefinedType_ = value;
		}
	}
}
