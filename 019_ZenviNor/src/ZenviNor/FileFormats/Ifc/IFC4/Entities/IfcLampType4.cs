using ZenviNor.FileFormats.Ifc;
using System;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// Implementation of the Lamp Type (IfcLampType) entity
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
    public class IfcLampType4 : IfcFlowTerminalType4
	{
		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLampTypeEnum4> @predefinedType_12979;

		/// <summary>
		/// Attribute PredefinedType from IfcLampType entity
		/// </summary>
		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLampTypeEnum4> PredefinedType
		{
			
			get
			{
				return this.@predefinedType_12979; }
			set { this.@predefinedType_12979 = value; }
		}
	}
}
