namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTextStyleForDefinedFont : IfcPresentationItem, IIfcTextStyleForDefinedFont
	{
		#region fields

		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcColour colour;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcColour backgroundColour;

		#endregion

		#region properties

		IfcSelect IIfcTextStyleForDefinedFont.GetColour()
		{
			return this.Colour;
		}
		[IfcAttribute()]

		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcColour Colour
		{
			get
			{
				return this.colour;
			}
			set
			{
				this.colour = value;
			}
		}

		[IfcAttribute()]

		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcColour BackgroundColour
		{
			get
			{
				return this.backgroundColour;
			}
			set
			{
				this.backgroundColour = value;
			}
		}
		#endregion
	}

}
