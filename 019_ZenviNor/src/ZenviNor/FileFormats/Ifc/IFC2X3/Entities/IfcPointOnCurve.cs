using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPointOnCurve : IfcPoint
{
	private IfcCurve basisCurve;

	private IfcParameterValue pointParameter;

	[zkb]
	public IfcCurve BasisCurve
	{
		get
		{
			return basisCurve;
		}
		set
		{
			basisCurve = value;
		}
	}

	[zkb]
	public IfcParameterValue PointParameter
	{
		get
		{
			return pointParameter;
		}
		set
		{
			pointParameter = value;
		}
	}
}
