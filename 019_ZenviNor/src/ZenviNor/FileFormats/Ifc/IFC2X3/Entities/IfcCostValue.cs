namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// This element holds quantities and miscellaneous costs that are incurred by performing construction.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator",  "1.0.0.0")]
	public class IfcCostValue : IfcAppliedValue
	{
		#region Fields
		private Types.IfcLabel costType;
		private Types.IfcText condition;
		#endregion

		#region Properties
		/// <summary>
		/// The category of the cost value based on industry convention. This is used to
		/// categorize the cost value as for example construction cost, demolition cost, etc.
		/// </summary>
		[zkb]
		public Types.IfcLabel CostType
		{
			get
			{
				return this.costType;
			}
			set
			{
				this.costType = value;
			}
		}
		/// <summary>
		/// Reason for or condition that delimits the cost value. This attribute may not be
		/// applicable when a closed-ended list is used for the CostType.
		/// </summary>
		[zkb]
		public Types.IfcText Condition
		{
			get
			{
				return this.condition;
			}
			set
			{
				this.condition = value;
			}
		}
		#endregion
	}
}
