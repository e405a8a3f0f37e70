using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcRegularTimeSeries4X3 : IfcTimeSeries4X3
	{
		private IfcTimeMeasure4X3 timeStep;
		private IfcCollection<IfcTimeSeriesValue4X3> values;
		[EntityAttribute] public IfcTimeMeasure4X3 TimeStep { get { return timeStep; } set { timeStep = value; } }
		[EntityAttribute] [TypeReference(TargetType = typeof(IfcTimeSeriesValue4X3))] public IfcCollection<IfcTimeSeriesValue4X3> Values { get { return values; } set { values = value; } }
	}
}
