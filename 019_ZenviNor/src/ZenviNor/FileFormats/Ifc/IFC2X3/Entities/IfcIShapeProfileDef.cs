using System.CodeDom.Compiler;

using GeometryResource = ZenviNor.FileFormats.Ifc.Geometry;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.EntityAttributes;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.SPFReader;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	
	public class IfcIShapeProfileDef : IfcParameterizedProfileDef, GeometryResource.IDrawableIshapeProfile
	{
		
		private IfcPositiveLengthMeasure _overallWidth;
		private IfcPositiveLengthMeasure _overallDepth;
		private IfcPositiveLengthMeasure _webThickness;
		private IfcPositiveLengthMeasure _flangeThickness;
		private IfcPositiveLengthMeasure _filletRadius;
		
		[EntityAttributeAttribute]
		public IfcPositiveLengthMeasure OverallWidth
		{
			get
			{
				return _overallWidth;
			}
			set
			{
				_overallWidth = value;
			}
		}
		
		[EntityAttributeAttribute]
		public IfcPositiveLengthMeasure OverallDepth
		{
			get
			{
				return _overallDepth;
			}
			set
			{
				_overallDepth = value;
			}
		}
		
		[EntityAttributeAttribute]
		public IfcPositiveLengthMeasure WebThickness
		{
			get
			{
				return _webThickness;
			}
			set
			{
				_webThickness = value;
			}
		}
		
		[EntityAttributeAttribute]
		public IfcPositiveLengthMeasure FlangeThickness
		{
			get
			{
				return _flangeThickness;
			}
			set
			{
				_flangeThickness = value;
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

        double GeometryResource.IDrawableIshapeProfile.OverallWidth => OverallWidth.Value.Value;
        double GeometryResource.IDrawableIshapeProfile.OverallDepth => OverallDepth.Value.Value;
        double GeometryResource.IDrawableIshapeProfile.FlangeThickness => FlangeThickness.Value.Value;
        double GeometryResource.IDrawableIshapeProfile.WebThickness => WebThickness.Value.Value;
        double GeometryResource.IDrawableIshapeProfile.FilletRadius => FilletRadius != null ? FilletRadius.Value.Value : 0;
    }
} 
