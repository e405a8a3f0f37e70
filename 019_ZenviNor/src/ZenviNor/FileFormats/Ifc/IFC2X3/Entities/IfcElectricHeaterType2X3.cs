namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using IfcElectricHeaterTypeEnum2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcElectricHeaterTypeEnum2X3;
	using IfcLabel2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3;

	using System.Xml.Serialization;


	//ENTITY
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcElectricHeaterType2X3 : IfcFlowTerminalType2X3
	{
		private IfcElectricHeaterTypeEnum2X3? predefinedType;

		/// <summary>
		/// Gets or sets the PredefinedType.
		/// </summary>
		[EntityAttribute]
		public IfcElectricHeaterTypeEnum2X3? PredefinedType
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
