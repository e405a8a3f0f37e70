/*
 * Text style record with these parts: a font name, charset, size and weight, a fill and an
 * outline, an alignment, three indents, a parent id and two internal flags. Each is a plain field
 * behind a [Serialized] property. Copy builds a new CdrStyle by reading all thirteen of these
 * properties into it.
 */
namespace SelneNo.FileFormats.Cdr.Objects
{
	[Configuration(FormatKind.Serializable)]
	public class CdrStyle : CdrDictionaryItem
	{
		private string fontName;

		private short charset;

		private double fontSize;

		private int fontWeight;

		private CdrFill fill;

		private CdrOutline outLine;

		private int align;

		private double rightIndent;

		private double firstIndent;

		private double leftIndent;

		private int parentId;

		private bool isLinked;

		private bool isLocked;

		[Serialized]
		public string FontName
		{
			get
			{
				return fontName;
			}
			set
			{
				fontName = value;
			}
		}

		[Serialized]
		public short Charset
		{
			get
			{
				return charset;
			}
			set
			{
				charset = value;
			}
		}

		[Serialized]
		public double FontSize
		{
			get
			{
				return fontSize;
			}
			set
			{
				fontSize = value;
			}
		}

		[Serialized]
		public int FontWeight
		{
			get
			{
				return fontWeight;
			}
			set
			{
				fontWeight = value;
			}
		}

		[Serialized]
		public CdrFill Fill
		{
			get
			{
				return fill;
			}
			set
			{
				fill = value;
			}
		}

		[Serialized]
		public CdrOutline OutLine
		{
			get
			{
				return outLine;
			}
			set
			{
				outLine = value;
			}
		}

		[Serialized]
		public int Align
		{
			get
			{
				return align;
			}
			set
			{
				align = value;
			}
		}

		[Serialized]
		public double RightIndent
		{
			get
			{
				return rightIndent;
			}
			set
			{
				rightIndent = value;
			}
		}

		[Serialized]
		public double FirstIndent
		{
			get
			{
				return firstIndent;
			}
			set
			{
				firstIndent = value;
			}
		}

		[Serialized]
		public double LeftIndent
		{
			get
			{
				return leftIndent;
			}
			set
			{
				leftIndent = value;
			}
		}

		[Serialized]
		public int ParentId
		{
			get
			{
				return parentId;
			}
			set
			{
				parentId = value;
			}
		}

		[Serialized]
		internal bool IsLinked
		{
			get
			{
				return isLinked;
			}
			set
			{
				isLinked = value;
			}
		}

		[Serialized]
		internal bool IsLocked
		{
			get
			{
				return isLocked;
			}
			set
			{
				isLocked = value;
			}
		}

		/// <summary>
		/// Copies each of the thirteen properties declared in this class. Anything inherited from
		/// CdrDictionaryItem keeps the new instance's starting value. The copy is shallow, because
		/// OutLine is a CdrOutline object. After var b = a.Copy(), setting b.OutLine.LineWidth = 2
		/// also changes a.OutLine.LineWidth, while giving b a new OutLine leaves a untouched. Fill
		/// is assigned in the same direct way.
		/// </summary>
		public CdrStyle Copy()
		{
			CdrStyle cdrStyle = new CdrStyle();
			cdrStyle.OutLine = OutLine;
			cdrStyle.Align = Align;
			cdrStyle.Charset = Charset;
			cdrStyle.Fill = Fill;
			cdrStyle.FirstIndent = FirstIndent;
			cdrStyle.FontName = FontName;
			cdrStyle.FontSize = FontSize;
			cdrStyle.FontWeight = FontWeight;
			cdrStyle.LeftIndent = LeftIndent;
			cdrStyle.ParentId = ParentId;
			cdrStyle.RightIndent = RightIndent;
			cdrStyle.IsLinked = IsLinked;
			cdrStyle.IsLocked = IsLocked;
			return cdrStyle;
		}
	}
}
