using System;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///<summary>
	///<para>An IfcTank is a storage device for liquids and solids that provides a volume or mass buffer within a distribution system. The flow is usually invariant over time.</para>
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcTank4 : IfcFlowStorageDevice4
	{
		private System.Nullable<IfcTankTypeEnum4> predefinedType;
		[EntityAttributeAttribute()]
		public System.Nullable<IfcTankTypeEnum4> PredefinedType
		{
			get
			{
				return predefinedType;
			}
			set
			{
				predefinedType = value;
			}
		}
	}
}
