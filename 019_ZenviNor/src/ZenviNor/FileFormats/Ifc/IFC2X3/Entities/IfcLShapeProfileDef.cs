using System.CodeDom.Compiler;

using GeometryResource = ZenviNor.FileFormats.Ifc.Geometry;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.EntityAttributes;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.SPFReader;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	
	public class IfcLShapeProfileDef : IfcParameterizedProfileDef, GeometryResource.IDrawableLShapeProfileDef
	{
		
		private IfcPositiveLengthMeasure _depth;
		private IfcPositiveLengthMeasure _width;
		private IfcPositiveLengthMeasure _thickness;
		private IfcPositiveLengthMeasure _filletRadius;
		private IfcPositiveLengthMeasure _edgeRadius;
		private IfcPlaneAngleMeasure _legSlope;
		private IfcPositiveLengthMeasure _centreOfGravityInX;
		private IfcPositiveLengthMeasure _centreOfGravityInY;
        double GeometryResource.IDrawableLShapeProfileDef.Depth => Depth.Value.Value;
        double GeometryResource.IDrawableLShapeProfileDef.EdgeRadius => EdgeRadius != null ? EdgeRadius.Value.Value : 0;
        double GeometryResource.IDrawableLShapeProfileDef.FilletRadius => FilletRadius != null ? FilletRadius.Value.Value : 0;
        double GeometryResource.IDrawableLShapeProfileDef.Thickness => Thickness.Value.Value;
        double GeometryResource.IDrawableLShapeProfileDef.Width => Width != null ? Width.Value.Value : Depth.Value.Value;

        [EntityAttributeAttribute]
		public IfcPositiveLengthMeasure Depth
		{
			get
			{
				return _depth;
			}
			set
			{
				_depth = value;
			}
		}
		
		[EntityAttributeAttribute]
		public IfcPositiveLengthMeasure Width
		{
			get
			{
				return _width;
			}
			set
			{
				_width = value;
			}
		}
		
		[EntityAttributeAttribute]
		public IfcPositiveLengthMeasure Thickness
		{
			get
			{
				return _thickness;
			}
			set
			{
				_thickness = value;
			}
		}
		
		[EntityAttributeAttribute]
		public IfcPositiveLengthMeasure FilletRadius
		{
			get
			{
				return _filletRadius;
			}
			set
			{
				_filletRadius = value;
			}
		}
		
		[EntityAttributeAttribute]
		public IfcPositiveLengthMeasure EdgeRadius
		{
			get
			{
				return _edgeRadius;
			}
			set
			{
				_edgeRadius = value;
			}
		}
		
		[EntityAttributeAttribute]
		public IfcPlaneAngleMeasure LegSlope
		{
			get
			{
				return _legSlope;
			}
			set
			{
				_legSlope = value;
			}
		}
		
		[EntityAttributeAttribute]
		public IfcPositiveLengthMeasure CentreOfGravityInX
		{
			get
			{
				return _centreOfGravityInX;
			}
			set
			{
				_centreOfGravityInX = value;
			}
		}
		
		[EntityAttributeAttribute]
		public IfcPositiveLengthMeasure CentreOfGravityInY
		{
			get
			{
				return _centreOfGravityInY;
			}
			set
			{
				_centreOfGravityInY = value;
			}
		}
	}
} 
