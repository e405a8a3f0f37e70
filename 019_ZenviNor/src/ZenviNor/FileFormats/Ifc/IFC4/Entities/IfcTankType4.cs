using System;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///<summary>
	///<para>This entity defines a generic type for an IfcTank .</para>
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcTankType4 : IfcFlowStorageDeviceType4
	{
		private System.Nullable<IfcTankTypeEnum4> predefinedType;
		///<summary>
		///<para>Identifies the predefined types of a tank element from which the type required may be set.</para>
		///<para>NOTE If the IfcTankType is supplied (as opposed to left unset), then the value for PredefinedType attribute shall not be set to USERDEFINED.</para>
		///</summary>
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
