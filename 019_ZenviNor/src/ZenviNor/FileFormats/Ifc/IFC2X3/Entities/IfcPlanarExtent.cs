using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPlanarExtent : IfcGeometricRepresentationItem, vop, bzb, uui, IIfcEntity, IDrawingEntity
{
	private IfcLengthMeasure sizeInX;

	private IfcLengthMeasure sizeInY;

	double vop.__nc69e11d296d59fddb8e9ff84()
	{
		return SizeInX.Value;
	}

	double vop.__ncae58a68559c314ec6e54e54()
	{
		return SizeInY.Value;
	}

	[zkb]
	public IfcLengthMeasure SizeInX
	{
		get
		{
			return sizeInX;
		}
		set
		{
			sizeInX = value;
		}
	}

	[zkb]
	public IfcLengthMeasure SizeInY
	{
		get
		{
			return sizeInY;
		}
		set
		{
			sizeInY = value;
		}
	}
}
