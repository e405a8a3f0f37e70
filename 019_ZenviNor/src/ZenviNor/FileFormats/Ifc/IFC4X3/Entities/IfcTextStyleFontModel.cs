namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using System.Linq;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTextStyleFontModel : IfcPreDefinedTextFont, IIfcTextStyleFontModel, IIfcPreDefinedTextFont, IIfcPreDefinedItem, IIfcPresentationItem, IIfcEntity, IDrawingEntity
	{
		#region fields

		private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTextFontName> fontFamily;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcFontStyle fontStyle;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcFontVariant fontVariant;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcFontWeight fontWeight;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSizeSelect fontSize;

		#endregion

		#region properties

		IfcCollection<string> IIfcTextStyleFontModel.GetFontFamilies()
		{
			if(FontFamily != null)
			{
				return FontFamily.Select<string>(new IfcSelect<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTextFontName, string>(temp => temp.Value));
			}
			return null;
		}

		string IIfcTextStyleFontModel.GetFontStyle()
		{
			if(FontStyle == null)
			{
				return null;
			}
			return FontStyle.Value;
		}

		bool IIfcTextStyleFontModel.TryGetFontSize(out double r)
		{
			r = default(double);
			if(FontSize != null)
			{
				if(FontSize.Value is ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure)
				{
					r = ((ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure)(FontSize.Value)).Value.Value;
					return true;
				}
				return false;
			}
			return false;
		}
		[IfcAttribute()]
		[IfcCollectionAttribute(ItemType = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTextFontName))]

		public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTextFontName> FontFamily
		{
			get
			{
				return this.fontFamily;
			}
			set
			{
				this.fontFamily = value;
			}
		}

		[IfcAttribute()]

		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcFontStyle FontStyle
		{
			get
			{
				return this.fontStyle;
			}
			set
			{
				this.fontStyle = value;
			}
		}

		[IfcAttribute()]

		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcFontVariant FontVariant
		{
			get
			{
				return this.fontVariant;
			}
			set
			{
				this.fontVariant = value;
			}
		}

		[IfcAttribute()]

		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcFontWeight FontWeight
		{
			get
			{
				return this.fontWeight;
			}
			set
			{
				this.fontWeight = value;
			}
		}

		[IfcAttribute()]

		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSizeSelect FontSize
		{
			get
			{
				return this.fontSize;
			}
			set
			{
				this.fontSize = value;
			}
		}
		#endregion
	}

}
