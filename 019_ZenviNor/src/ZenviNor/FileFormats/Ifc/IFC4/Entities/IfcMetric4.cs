using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///<summary>
	///<para>
	///<b> IFC4 Entity Type Description: </b> Definition of values that describe or represent requirements in product models.  Options include the benchmark used in assessment (e.g. minimum and maximum values), source of the values, and reference path.
	///</para>
	/// <para> Constituting Properties: </para>
	/// <list type="bullet">
	/// <item>
	/// <description> <b> Benchmark </b> - Benchmark of the metric, e.g. maximum value.</description>
	/// </item>
	/// <item>
	/// <description>
	/// <b> ValueSource: </b> Source of the actual value, e.g. auto generated, user input.
	/// </description>
	/// </item>
	/// <item>
	/// <description>
	/// <b> DataValue </b> - Actual value of the metric.
	/// </description>
	/// </item>
	/// <item>
	/// <description>
	/// <b> ReferencePath: </b> Reference path to where the metric is defined.
	/// </description>
	/// </item>
	/// </list>
	///</summary>
	///
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMetric4 : IfcConstraint4
	{
		private IfcBenchmarkEnum4? gawv;
		private IfcLabel4 gaww;
		private IfcMetricValueSelect4 gawx;
		private IfcReference4 gawy;

		///<summary>
		///Benchmark of the metric, e.g. maximum value.
		///</summary>
		///
		[EntityAttribute]
		public IfcBenchmarkEnum4? Benchmark
		{
			get
			{
				
				return gawv;
			}
			set
			{
				gawv = value; 
			}
		}

		///<summary>
		///Source of the actual value, e.g. auto generated, user input.
		///</summary>
		///
		[EntityAttribute]
		public IfcLabel4 ValueSource
		{
			get
			{
				
				return gaww;
			}
			set
			{
				gaww = value; 
			}
		}

		///<summary>
		///Actual value of the metric.
		///</summary>
		///
		[EntityAttribute]
		public IfcMetricValueSelect4 DataValue
		{
			get
			{
				
				return gawx;
			}
			set
			{
				gawx = value; 
			}
		}

		///<summary>
		///Reference path to where the metric is defined.
		///</summary>
		///
		[EntityAttribute]
		public IfcReference4 ReferencePath
		{
			get
			{
				
				return gawy;
			}
			set
			{
				gawy = value; 
			}
		}
	}
}
