using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMetric : Entities.IfcConstraint
	{
		public IfcMetric()
			: base()
		{
		}
		System.Nullable<IfcBenchmarkEnum> benchmark;
		/// <summary>
		/// Type of benchmark for the target.
		/// </summary>
		[FromParserAttribute]
		public IfcBenchmarkEnum? Benchmark
		{
			get
			{
				return benchmark; 
			}
			set
			{
				benchmark = value; 
			}
		}

		Types.IfcLabel valueSource;
		/// <summary>
		/// Description of the data source for the metric.
		/// </summary>
		[FromParserAttribute]
		public Types.IfcLabel ValueSource
		{
			get
			{
				return valueSource; 
			}
			set
			{
				valueSource = value; 
			}
		}

		Types.IfcMetricValueSelect dataValue;
		/// <summary>
		/// The value of the metric.
		/// </summary>
		[FromParserAttribute]
		public Types.IfcMetricValueSelect DataValue
		{
			get
			{
				return dataValue; 
			}
			set
			{
				dataValue = value; 
			}
		}

		IfcReference referencePath;
		/// <summary>
		/// Reference path to the data of the metric.
		/// </summary>
		[FromParserAttribute]
		public IfcReference ReferencePath
		{
			get
			{
				return referencePath; 
			}
			set
			{
				referencePath = value; 
			}
		}

	}
}
