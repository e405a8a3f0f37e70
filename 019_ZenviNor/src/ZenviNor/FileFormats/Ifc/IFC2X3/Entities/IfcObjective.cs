using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.ModelProperties;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcObjective : IfcConstraint
	{
		private IfcMetric benchmarkValues;
		private IfcMetric resultValues;
		private IfcObjectiveEnum? objectiveQualifier = null;
		private IfcLabel userDefinedQualifier;

		/// <summary>
		/// IfcObjective.BenchmarkValues, type IfcMetric
		/// </summary>
		[ModelProperty]
		public IfcMetric BenchmarkValues
		{
			get { return this.benchmarkValues; }
			set { this.benchmarkValues = value; }
		}

		/// <summary>
		/// IfcObjective.ResultValues, type IfcMetric
		/// </summary>
		[ModelProperty]
		public IfcMetric ResultValues
		{
			get { return this.resultValues; }
			set { this.resultValues = value; }
		}

		/// <summary>
		/// IfcObjective.ObjectiveQualifier, type IfcObjectiveEnum
		/// </summary>
		[ModelProperty]
		public IfcObjectiveEnum? ObjectiveQualifier
		{
			get { return this.objectiveQualifier; }
			set { this.objectiveQualifier = value; }
		}

		/// <summary>
		/// IfcObjective.UserDefinedQualifier, type IfcLabel
		/// </summary>
		[ModelProperty]
		public IfcLabel UserDefinedQualifier
		{
			get { return this.userDefinedQualifier; }
			set { this.userDefinedQualifier = value; }
		}

	} // class IfcObjective
} // ZenviNor.FileFormats.Ifc.IFC2X3.Entities namespace
