using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcRegularTimeSeries2X3 : IfcTimeSeries2X3
	{
		private IfcTimeMeasure2X3 timeStep;
		private IfcCollection<IfcTimeSeriesValue2X3> values;
		
		
		[EntityAttribute]
		public IfcTimeMeasure2X3 TimeStep
		{
			
			get
			{
				return timeStep;
			}
			
			set
			{
				timeStep = value;
			}
			
			
		}
		
		
		
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcTimeSeriesValue2X3))]
		public IfcCollection<IfcTimeSeriesValue2X3> Values
		{
			
			get
			{
				return values;
			}
			
			set
			{
				values = value;
			}
			
			
		}
	}
}
