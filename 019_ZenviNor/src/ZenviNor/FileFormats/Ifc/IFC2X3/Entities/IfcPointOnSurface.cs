using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPointOnSurface : IfcPoint
{
	private IfcSurface basisSurface;

	private IfcParameterValue pointParameterU;

	private IfcParameterValue pointParameterV;

	[zkb]
	public IfcSurface BasisSurface
	{
		get
		{
			return basisSurface;
		}
		set
		{
			basisSurface = value;
		}
	}

	[zkb]
	public IfcParameterValue PointParameterU
	{
		get
		{
			return pointParameterU;
		}
		set
		{
			pointParameterU = value;
		}
	}

	[zkb]
	public IfcParameterValue PointParameterV
	{
		get
		{
			return pointParameterV;
		}
		set
		{
			pointParameterV = value;
		}
	}
}
