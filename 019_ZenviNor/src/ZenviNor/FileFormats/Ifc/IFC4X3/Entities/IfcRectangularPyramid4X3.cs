using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcRectangularPyramid4X3 : IfcCsgPrimitive3D4X3, IIfcProfileEntity, IIfcEntityWithRepresentation, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
	{
		private IfcPositiveLengthMeasure4X3 xLength;
		private IfcPositiveLengthMeasure4X3 yLength;
		private IfcPositiveLengthMeasure4X3 height;
		[EntityAttribute] public IfcPositiveLengthMeasure4X3 XLength { get { return xLength; } set { xLength = value; } }
		[EntityAttribute] public IfcPositiveLengthMeasure4X3 YLength { get { return yLength; } set { yLength = value; } }
		[EntityAttribute] public IfcPositiveLengthMeasure4X3 Height { get { return height; } set { height = value; } }
		double IIfcProfileEntity.GetProfileWidth()
		{
			return XLength.Value.Value;
		}

		double IIfcProfileEntity.GetProfileHeight()
		{
			return YLength.Value.Value;
		}

		double IIfcProfileEntity.GetProfileDepth()
		{
			return Height.Value.Value;
		}
	}
}
