using ZenviNor.FileFormats.Ifc;
using System;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// Implementation of the Lamp (IfcLamp) entity
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
    public class IfcLamp4 : IfcFlowTerminal4
	{
		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLampTypeEnum4> @predefinedType_12975;

		/// <summary>
		/// Attribute PredefinedType from IfcLamp entity
		/// </summary>
		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLampTypeEnum4> PredefinedType
		{
			
			get
			{
				return this.@predefinedType_12975; }
			set { this.@predefinedType_12975 = value; }
		}
	}
}
