using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcCraneRailAShapeProfileDef2X3 : IfcParameterizedProfileDef2X3, IIfcMeasures, IDimensionedProfile, IGeometryEntity, IIfcEntity, IDrawingEntity
	{
	
		/// <summary>
		/// <p>Parameter OverallHeight</p>
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 OverallHeight
		{
			get; set;
		}
	
		
		double IIfcMeasures.GetLength()
		{
			return OverallHeight.Value.Value;
		}
	
		/// <summary>
		/// <p>Parameter BaseWidth2</p>
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 BaseWidth2
		{
			get; set;
		}
	
		
		double IIfcMeasures.GetWidth()
		{
			return BaseWidth2.Value.Value;
		}
	
		/// <summary>
		/// <p>Parameter Radius</p>
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 Radius
		{
			get; set;
		}
	
		
		double IIfcMeasures.GetHeight()
		{
			return Radius.Value.Value;
		}
	
		/// <summary>
		/// <p>Parameter HeadWidth</p>
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 HeadWidth
		{
			get; set;
		}
	
		
		double IIfcMeasures.GetDepth()
		{
			return HeadWidth.Value.Value;
		}
	
		/// <summary>
		/// <p>Parameter HeadDepth2</p>
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 HeadDepth2
		{
			get; set;
		}
	
		
		double IIfcMeasures.GetArea()
		{
			return HeadDepth2.Value.Value;
		}
	
		/// <summary>
		/// <p>Parameter HeadDepth3</p>
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 HeadDepth3
		{
			get; set;
		}
	
		
		double IIfcMeasures.GetVolume()
		{
			return HeadDepth3.Value.Value;
		}
	
		/// <summary>
		/// <p>Parameter WebThickness</p>
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 WebThickness
		{
			get; set;
		}
	
		
		double IIfcMeasures.GetMass()
		{
			return WebThickness.Value.Value;
		}
	
		/// <summary>
		/// <p>Parameter BaseWidth4</p>
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 BaseWidth4
		{
			get; set;
		}
	
		
		double IIfcMeasures.GetBaseWidth()
		{
			return BaseWidth4.Value.Value;
		}
	
		/// <summary>
		/// <p>Parameter BaseDepth1</p>
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 BaseDepth1
		{
			get; set;
		}
	
		
		double IIfcMeasures.GetTemperature()
		{
			return BaseDepth1.Value.Value;
		}
	
		/// <summary>
		/// <p>Parameter BaseDepth2</p>
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 BaseDepth2
		{
			get; set;
		}
	
		
		double IIfcMeasures.GetPressure()
		{
			return BaseDepth2.Value.Value;
		}
	
		/// <summary>
		/// <p>Parameter BaseDepth3</p>
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 BaseDepth3
		{
			get; set;
		}
	
		
		double IIfcMeasures.GetForce()
		{
			return BaseDepth3.Value.Value;
		}
	
		/// <summary>
		/// <p>Parameter CentreOfGravityInY</p>
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 CentreOfGravityInY
		{
			get; set;
		}
	
	}
}
