using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Numerics;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcElementQuantity4X3 : IfcQuantitySet4X3
{
	private IfcLabel4X3 MethodOfMeasurement_;

	private IfcCollection<IfcPhysicalQuantity4X3> Quantities_;

	[EntityAttribute]
	public IfcLabel4X3 MethodOfMeasurement
	{
		get
		{
			return MethodOfMeasurement_;
		}
		set
		{
			MethodOfMeasurement_ = value;
		}
	}

	[EntityAttribute]
	[TypeReference(TargetType = typeof(IfcPhysicalQuantity4X3))]
	public IfcCollection<IfcPhysicalQuantity4X3> Quantities
	{
		get
		{
			return Quantities_;
		}
		set
		{
			Quantities_ = value;
		}
	}
}
