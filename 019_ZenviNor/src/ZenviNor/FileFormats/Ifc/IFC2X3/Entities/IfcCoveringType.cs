using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// This entity defines a pre defined generic type for covering, that can be used to assign a
	/// style.
	/// HISTORY: New Entity in IFC2x3.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator",  "1.0.0.0")]
	public class IfcCoveringType : IfcBuildingElementType
	{
		#region Fields
		private System.Nullable<Types.IfcCoveringTypeEnum> predefinedType;
		#endregion

		#region Properties
		[zkb]
		public System.Nullable<Types.IfcCoveringTypeEnum> PredefinedType
		{
			get
			{
				return this.predefinedType;
			}
			set
			{
				this.predefinedType = value;
			}
		}
		#endregion
	}
}
