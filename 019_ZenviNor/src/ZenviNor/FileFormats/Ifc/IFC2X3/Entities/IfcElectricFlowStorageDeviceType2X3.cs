namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using IfcElectricFlowStorageDeviceTypeEnum2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcElectricFlowStorageDeviceTypeEnum2X3;
	using IfcLabel2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3;

	using System.Xml.Serialization;


	//ENTITY
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcElectricFlowStorageDeviceType2X3 : IfcFlowStorageDeviceType2X3
	{
		private IfcElectricFlowStorageDeviceTypeEnum2X3? predefinedType;

		/// <summary>
		/// Gets or sets the PredefinedType.
		/// </summary>
		[EntityAttribute]
		public IfcElectricFlowStorageDeviceTypeEnum2X3? PredefinedType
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
