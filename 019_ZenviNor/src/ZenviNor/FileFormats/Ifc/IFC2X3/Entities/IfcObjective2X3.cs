using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{

	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcObjective2X3 : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcConstraint2X3
	{

		private ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcMetric2X3 benchmarkValues;

		private ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcMetric2X3 resultValues;

		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcObjectiveEnum2X3> objectiveQualifier;

		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 userDefinedQualifier;

		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcMetric2X3 BenchmarkValues
		{
			get
			{
				return this.benchmarkValues;
			}
			set
			{
				this.benchmarkValues = value;
			}
		}

		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcMetric2X3 ResultValues
		{
			get
			{
				return this.resultValues;
			}
			set
			{
				this.resultValues = value;
			}
		}

		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcObjectiveEnum2X3> ObjectiveQualifier
		{
			get
			{
				return this.objectiveQualifier;
			}
			set
			{
				this.objectiveQualifier = value;
			}
		}

		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 UserDefinedQualifier
		{
			get
			{
				return this.userDefinedQualifier;
			}
			set
			{
				this.userDefinedQualifier = value;
			}
		}
	}
}
