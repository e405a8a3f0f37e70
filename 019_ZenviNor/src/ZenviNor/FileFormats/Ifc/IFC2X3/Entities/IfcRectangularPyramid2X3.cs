using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcRectangularPyramid2X3 : IfcCsgPrimitive3D2X3, IIfcProfileEntity, IIfcEntityWithRepresentation, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
	{
		private IfcPositiveLengthMeasure2X3 xLength;
		private IfcPositiveLengthMeasure2X3 yLength;
		private IfcPositiveLengthMeasure2X3 height;
		double IIfcProfileEntity.GetProfileWidth() { return XLength.Value.Value; }
		double IIfcProfileEntity.GetProfileHeight() { return YLength.Value.Value; }
		double IIfcProfileEntity.GetProfileDepth() { return Height.Value.Value; }
		
		[EntityAttribute]
		public IfcPositiveLengthMeasure2X3 XLength
		{
			
			get
			{
				return xLength;
			}
			
			set
			{
				xLength = value;
			}
			
			
		}
		
		
		
		[EntityAttribute]
		public IfcPositiveLengthMeasure2X3 YLength
		{
			
			get
			{
				return yLength;
			}
			
			set
			{
				yLength = value;
			}
			
			
		}
		
		
		
		[EntityAttribute]
		public IfcPositiveLengthMeasure2X3 Height
		{
			
			get
			{
				return height;
			}
			
			set
			{
				height = value;
			}
			
			
		}
	}
}
