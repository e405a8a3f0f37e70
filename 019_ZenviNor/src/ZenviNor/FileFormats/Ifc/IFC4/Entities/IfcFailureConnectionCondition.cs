using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcFailureConnectionCondition : IfcStructuralConnectionCondition
{
	[IfcAttribute]
	public IfcForceMeasure TensionFailureX
	{
		get;
		set;
	}

	[IfcAttribute]
	public IfcForceMeasure TensionFailureY
	{
		get;
		set;
	}

	[IfcAttribute]
	public IfcForceMeasure TensionFailureZ
	{
		get;
		set;
	}

	[IfcAttribute]
	public IfcForceMeasure CompressionFailureX
	{
		get;
		set;
	}

	[IfcAttribute]
	public IfcForceMeasure CompressionFailureY
	{
		get;
		set;
	}

	[IfcAttribute]
	public IfcForceMeasure CompressionFailureZ
	{
		get;
		set;
	}
}
