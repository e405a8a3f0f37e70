using ZenviNor.FileFormats.Ifc;
using System;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// Implementation of the Light Fixtures (IfcLightFixture) entity
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
    public class IfcLightFixture4 : IfcFlowTerminal4
	{
		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLightFixtureTypeEnum4> @predefinedType_12983;

		/// <summary>
		/// Attribute PredefinedType from IfcLightFixture entity
		/// </summary>
		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLightFixtureTypeEnum4> PredefinedType
		{
			
			get
			{
				return this.@predefinedType_12983; }
			set { this.@predefinedType_12983 = value; }
		}
	}
}
