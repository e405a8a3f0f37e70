using ZenviNor.FileFormats.Ifc;
using System;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// Implementation of the Lag Time (IfcLagTime) entity
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
    public class IfcLagTime4 : IfcSchedulingTime4
	{
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTimeOrRatioSelect4 @lagValue_10770;
		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTaskDurationEnum4> @durationType_10771;

		/// <summary>
		/// Attribute LagValue from IfcLagTime entity
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTimeOrRatioSelect4 LagValue
		{
			
			get
			{
				return this.@lagValue_10770; }
			set { this.@lagValue_10770 = value; }
		}
		
		/// <summary>
		/// Attribute DurationType from IfcLagTime entity
		/// </summary>
		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTaskDurationEnum4> DurationType
		{
			
			get
			{
				return this.@durationType_10771; }
			set { this.@durationType_10771 = value; }
		}
	}
}
