using ZenviNor.FileFormats.Ifc;
using System;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// Implementation of the Labor Resource Type (IfcLaborResourceType) entity
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
    public class IfcLaborResourceType4 : IfcConstructionResourceType4
	{
		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLaborResourceTypeEnum4> @predefinedType_15033;

		/// <summary>
		/// Attribute PredefinedType from IfcLaborResourceType entity
		/// </summary>
		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLaborResourceTypeEnum4> PredefinedType
		{
			
			get
			{
				return this.@predefinedType_15033; }
			set { this.@predefinedType_15033 = value; }
		}
	}
}
