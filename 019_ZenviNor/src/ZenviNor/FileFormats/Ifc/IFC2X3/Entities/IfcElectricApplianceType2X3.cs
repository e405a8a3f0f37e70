namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using IfcElectricApplianceTypeEnum2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcElectricApplianceTypeEnum2X3;
	using IfcLabel2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3;

	using System.Xml.Serialization;


	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcElectricApplianceType2X3 : IfcFlowTerminalType2X3
	{
		private IfcElectricApplianceTypeEnum2X3? predefinedType;

		/// <summary>
		/// Gets or sets the PredefinedType.
		/// </summary>
		[EntityAttribute]
		public IfcElectricApplianceTypeEnum2X3? PredefinedType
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
