using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcCraneRailFShapeProfileDef2X3 : IfcParameterizedProfileDef2X3, IBoundedElement, IDimensionedProfile, IGeometryEntity, IIfcEntity, IDrawingEntity
	{
	
		/// <summary>
		/// <p>Parameter OverallHeight</p>
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 OverallHeight
		{
			get; set;
		}
	
		
		double IBoundedElement.GetLength()
		{
		    return OverallHeight.Value.Value;
		}
	
		/// <summary>
		/// <p>Parameter HeadWidth</p>
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 HeadWidth
		{
			get; set;
		}
	
		
		double IBoundedElement.GetHeight()
		{
		    return HeadWidth.Value.Value;
		}
	
		/// <summary>
		/// <p>Parameter Radius</p>
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 Radius
		{
			get; set;
		}
	
		
		double IBoundedElement.GetWidth()
		{
		    return Radius.Value.Value;
		}
	
		/// <summary>
		/// <p>Parameter HeadDepth2</p>
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 HeadDepth2
		{
			get; set;
		}
	
		
		double IBoundedElement.GetThickness()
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
	
		
		double IBoundedElement.GetElevation()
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
	
		
		double IBoundedElement.GetOffset()
		{
		    return WebThickness.Value.Value;
		}
	
		/// <summary>
		/// <p>Parameter BaseDepth1</p>
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 BaseDepth1
		{
			get; set;
		}
	
		
		double IBoundedElement.GetRadius()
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
	
		
		double IBoundedElement.GetAngle()
		{
		    return BaseDepth2.Value.Value;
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
