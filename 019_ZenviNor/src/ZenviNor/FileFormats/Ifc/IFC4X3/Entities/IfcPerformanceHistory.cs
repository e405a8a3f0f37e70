using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// Defines the list of events and dates, that are relevant for the performance monitoring. The monitoring could 
	/// be for a systems maintenance record, a historical performance record, a sales record, and similar.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPerformanceHistory : IfcControl													
	{
		private IfcLabel lifeCyclePhase;
		private IfcPerformanceHistoryTypeEnum? predefinedType;
		/// <summary>
		/// Get or set LifeCyclePhase attribute of IfcPerformanceHistory entity
		/// <para> The identified phase in the lifetime when the performance 
		/// history was identified.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcLabel LifeCyclePhase
		{
			get { return this.lifeCyclePhase; }
			set { this.lifeCyclePhase = value; }
		}
		/// <summary>
		/// Get or set PredefinedType attribute of IfcPerformanceHistory entity
		/// <para> Predefined generic type of the performance history.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcPerformanceHistoryTypeEnum? PredefinedType
		{
			get { return this.predefinedType; }
			set { this.predefinedType = value; }
		}
	}
}
