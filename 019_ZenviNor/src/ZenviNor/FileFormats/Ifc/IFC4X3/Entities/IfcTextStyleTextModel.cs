namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTextStyleTextModel : IfcPresentationItem
	{
		#region fields

		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSizeSelect textIndent;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTextAlignment textAlign;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTextDecoration textDecoration;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSizeSelect letterSpacing;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSizeSelect wordSpacing;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTextTransformation textTransform;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSizeSelect lineHeight;

		#endregion

		#region properties

		[IfcAttribute()]

		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSizeSelect TextIndent
		{
			get
			{
				return this.textIndent;
			}
			set
			{
				this.textIndent = value;
			}
		}

		[IfcAttribute()]

		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTextAlignment TextAlign
		{
			get
			{
				return this.textAlign;
			}
			set
			{
				this.textAlign = value;
			}
		}

		[IfcAttribute()]

		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTextDecoration TextDecoration
		{
			get
			{
				return this.textDecoration;
			}
			set
			{
				this.textDecoration = value;
			}
		}

		[IfcAttribute()]

		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSizeSelect LetterSpacing
		{
			get
			{
				return this.letterSpacing;
			}
			set
			{
				this.letterSpacing = value;
			}
		}

		[IfcAttribute()]

		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSizeSelect WordSpacing
		{
			get
			{
				return this.wordSpacing;
			}
			set
			{
				this.wordSpacing = value;
			}
		}

		[IfcAttribute()]

		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTextTransformation TextTransform
		{
			get
			{
				return this.textTransform;
			}
			set
			{
				this.textTransform = value;
			}
		}

		[IfcAttribute()]

		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSizeSelect LineHeight
		{
			get
			{
				return this.lineHeight;
			}
			set
			{
				this.lineHeight = value;
			}
		}
		#endregion
	}

}
