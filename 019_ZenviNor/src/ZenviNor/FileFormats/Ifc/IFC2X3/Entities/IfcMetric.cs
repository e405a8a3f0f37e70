using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.ModelProperties;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMetric : IfcConstraint
	{
		private IfcBenchmarkEnum? benchmark = null;
		private IfcLabel valueSource;
		private IfcMetricValueSelect dataValue;

		/// <summary>
		/// IfcMetric.Benchmark, type IfcBenchmarkEnum
		/// </summary>
		[ModelProperty]
		public IfcBenchmarkEnum? Benchmark
		{
			get { return this.benchmark; }
			set { this.benchmark = value; }
		}

		/// <summary>
		/// IfcMetric.ValueSource, type IfcLabel
		/// </summary>
		[ModelProperty]
		public IfcLabel ValueSource
		{
			get { return this.valueSource; }
			set { this.valueSource = value; }
		}

		/// <summary>
		/// IfcMetric.DataValue, type IfcMetricValueSelect
		/// </summary>
		[ModelProperty]
		public IfcMetricValueSelect DataValue
		{
			get { return this.dataValue; }
			set { this.dataValue = value; }
		}

	} // class IfcMetric
} // ZenviNor.FileFormats.Ifc.IFC2X3.Entities namespace
