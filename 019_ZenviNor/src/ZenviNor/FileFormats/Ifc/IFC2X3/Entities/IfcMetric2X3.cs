using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{

	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcMetric2X3 : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcConstraint2X3
	{

		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcBenchmarkEnum2X3> benchmark;

		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 valueSource;

		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcMetricValueSelect2X3 dataValue;

		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcBenchmarkEnum2X3> Benchmark
		{
			get
			{
				return this.benchmark;
			}
			set
			{
				this.benchmark = value;
			}
		}

		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 ValueSource
		{
			get
			{
				return this.valueSource;
			}
			set
			{
				this.valueSource = value;
			}
		}

		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcMetricValueSelect2X3 DataValue
		{
			get
			{
				return this.dataValue;
			}
			set
			{
				this.dataValue = value;
			}
		}
	}
}
