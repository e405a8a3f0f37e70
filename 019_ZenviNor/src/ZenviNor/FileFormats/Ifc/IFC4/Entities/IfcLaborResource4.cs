using ZenviNor.FileFormats.Ifc;
using System;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// Implementation of the Labor Resource (IfcLaborResource) entity
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
    public class IfcLaborResource4 : IfcConstructionResource4
	{
		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLaborResourceTypeEnum4> @predefinedType_15031;

		/// <summary>
		/// Attribute PredefinedType from IfcLaborResource entity
		/// </summary>
		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLaborResourceTypeEnum4> PredefinedType
		{
			
			get
			{
				return this.@predefinedType_15031; }
			set { this.@predefinedType_15031 = value; }
		}
	}
}
