using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
using Types = ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcAnnotationFillArea : IfcGeometricRepresentationItem
{
	private IfcCurve outerBoundary;

	private IfcCollection<IfcCurve> innerBoundaries;

	[zkb]
	public IfcCurve OuterBoundary
	{
		get
		{
			return outerBoundary;
		}
		set
		{
			outerBoundary = value;
		}
	}

	[zkb]
	[yzj(fsyq = typeof(IfcCurve))]
	public IfcCollection<IfcCurve> InnerBoundaries
	{
		get
		{
			return innerBoundaries;
		}
		set
		{
			innerBoundaries = value;
		}
	}
}
