using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcReinforcementBarProperties2X3 : IfcEntityBase
	{
		private IfcAreaMeasure2X3 totalCrossSectionArea;
		private IfcLabel2X3 steelGrade;
		private IfcReinforcingBarSurfaceEnum2X3? barSurface;
		private IfcLengthMeasure2X3 effectiveDepth;
		private IfcPositiveLengthMeasure2X3 nominalBarDiameter;
		private IfcCountMeasure2X3 barCount;
		
		
		[EntityAttribute]
		public IfcAreaMeasure2X3 TotalCrossSectionArea
		{
			
			get
			{
				return totalCrossSectionArea;
			}
			
			set
			{
				totalCrossSectionArea = value;
			}
			
			
		}
		
		
		
		[EntityAttribute]
		public IfcLabel2X3 SteelGrade
		{
			
			get
			{
				return steelGrade;
			}
			
			set
			{
				steelGrade = value;
			}
			
			
		}
		
		
		
		[EntityAttribute]
		public IfcReinforcingBarSurfaceEnum2X3? BarSurface
		{
			
			get
			{
				return barSurface;
			}
			
			set
			{
				barSurface = value;
			}
			
			
		}
		
		
		
		[EntityAttribute]
		public IfcLengthMeasure2X3 EffectiveDepth
		{
			
			get
			{
				return effectiveDepth;
			}
			
			set
			{
				effectiveDepth = value;
			}
			
			
		}
		
		
		
		[EntityAttribute]
		public IfcPositiveLengthMeasure2X3 NominalBarDiameter
		{
			
			get
			{
				return nominalBarDiameter;
			}
			
			set
			{
				nominalBarDiameter = value;
			}
			
			
		}
		
		
		
		[EntityAttribute]
		public IfcCountMeasure2X3 BarCount
		{
			
			get
			{
				return barCount;
			}
			
			set
			{
				barCount = value;
			}
			
			
		}
	}
}
