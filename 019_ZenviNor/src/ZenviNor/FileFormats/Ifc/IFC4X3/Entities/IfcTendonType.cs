namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTendonType : IfcReinforcingElementType
	{
		#region fields

		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTendonTypeEnum> predefinedType;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure nominalDiameter;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcAreaMeasure crossSectionArea;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure sheathDiameter;

		#endregion

		#region properties

		[IfcAttribute()]

		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTendonTypeEnum> PredefinedType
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

		[IfcAttribute()]

		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure NominalDiameter
		{
			get
			{
				return this.nominalDiameter;
			}
			set
			{
				this.nominalDiameter = value;
			}
		}

		[IfcAttribute()]

		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcAreaMeasure CrossSectionArea
		{
			get
			{
				return this.crossSectionArea;
			}
			set
			{
				this.crossSectionArea = value;
			}
		}

		[IfcAttribute()]

		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure SheathDiameter
		{
			get
			{
				return this.sheathDiameter;
			}
			set
			{
				this.sheathDiameter = value;
			}
		}
		#endregion
	}

}
