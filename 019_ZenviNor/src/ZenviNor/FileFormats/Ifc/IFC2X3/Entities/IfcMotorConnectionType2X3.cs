using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{

	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcMotorConnectionType2X3 : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcEnergyConversionDeviceType2X3
	{

		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcMotorConnectionTypeEnum2X3> predefinedType;

		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcMotorConnectionTypeEnum2X3> PredefinedType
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
	}
}
