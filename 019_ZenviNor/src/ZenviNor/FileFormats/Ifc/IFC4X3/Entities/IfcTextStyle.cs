namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTextStyle : IfcPresentationStyle, IIfcTextStyle, IIfcPresentationStyle, IIfcEntity, IDrawingEntity
	{
		#region fields

		private IfcTextStyleForDefinedFont textCharacterAppearance;
		private IfcTextStyleTextModel textStyle;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTextFontSelect textFontStyle;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean modelOrDraughting;

		#endregion

		#region properties

		IIfcTextStyleForDefinedFont IIfcTextStyle.GetTextCharacterAppearance()
		{
			return this.TextCharacterAppearance;
		}

		IfcSelect IIfcTextStyle.GetTextFontStyle()
		{
			return this.TextFontStyle;
		}
		[IfcAttribute()]

		public IfcTextStyleForDefinedFont TextCharacterAppearance
		{
			get
			{
				return this.textCharacterAppearance;
			}
			set
			{
				this.textCharacterAppearance = value;
			}
		}

		[IfcAttribute()]

		public IfcTextStyleTextModel TextStyle
		{
			get
			{
				return this.textStyle;
			}
			set
			{
				this.textStyle = value;
			}
		}

		[IfcAttribute()]

		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTextFontSelect TextFontStyle
		{
			get
			{
				return this.textFontStyle;
			}
			set
			{
				this.textFontStyle = value;
			}
		}

		[IfcAttribute()]

		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean ModelOrDraughting
		{
			get
			{
				return this.modelOrDraughting;
			}
			set
			{
				this.modelOrDraughting = value;
			}
		}
		#endregion
	}

}
