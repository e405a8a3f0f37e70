/*
 * Wraps a DraneZo TextState and copies its formatting into its own settable fields at
 * construction. Horizontal alignment is mapped to ParagraphAlignment3, and colors are converted to
 * System.Drawing.Color through the alias. The property setters only assign local fields, so
 * changes are never written back to the wrapped state. GetAsposeObject hands back that state as it
 * was given.
 */
using DraneZo.Text;
using Color = System.Drawing.Color;
namespace GalnoRas.Comparison.Pdf.Settings
{
	internal class ComparisonTextState : ITextRunFormat, ComparisonStateBase
	{
		/// <summary>
		/// The wrapped state is kept only to be returned by GetAsposeObject; the copied properties
		/// below do not read from it later.
		/// </summary>
		private readonly DraneZo.Text.TextState _textState;

		private Color backgroundColor = default(Color);

		private Color foregroundColor = default(Color);

		private string fontName = default(string);

		private float fontSize = default(float);

		private bool isHyperlink = default(bool);

		private bool subscript = default(bool);

		private bool superscript = default(bool);

		private bool underline = default(bool);

		private bool strikeout = default(bool);

		private string hyperlinkUrl = default(string);

		private float lineSpacing = default(float);

		private ParagraphAlignment3 alignment = default(ParagraphAlignment3);

		/// <summary>
		/// The state and its Font must be non-null, since state.Font.FontName is read directly. The
		/// hyperlink fields are not taken from the state and always start as false and an empty
		/// string.
		/// </summary>
		internal ComparisonTextState(DraneZo.Text.TextState state)
		{
			_textState = state;
			FontName = state.Font.FontName;
			FontSize = state.FontSize;
			Alignment = SetAlignment(state.HorizontalAlignment);
			IsHyperlink = false;
			HyperlinkUrl = "";
			Subscript = state.Subscript;
			Superscript = state.Superscript;
			Underline = state.Underline;
			Strikeout = state.StrikeOut;
			LineSpacing = state.LineSpacing;
			// A missing background becomes Color.Empty, which is transparent with all components
			// zero. A missing foreground instead becomes opaque black (alpha 255, RGB 0,0,0), so
			// text stays visible.
			if (state.BackgroundColor == null)
			{
				BackgroundColor = default(Color);
			}
			else
			{
				BackgroundColor = state.BackgroundColor.ToRgb();
			}
			if (state.ForegroundColor == null)
			{
				ForegroundColor = Color.FromArgb(255, 0, 0, 0);
				// Returning early skips the ToRgb call, which would otherwise run on the null
				// foreground.
				return;
			}
			ForegroundColor = state.ForegroundColor.ToRgb();
		}

		public Color BackgroundColor
		{
			get
			{
				return backgroundColor;
			}
			set
			{
				backgroundColor = value;
			}
		}

		public Color ForegroundColor
		{
			get
			{
				return foregroundColor;
			}
			set
			{
				foregroundColor = value;
			}
		}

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

		public float FontSize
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

		public bool IsHyperlink
		{
			get
			{
				return isHyperlink;
			}
			set
			{
				isHyperlink = value;
			}
		}

		public bool Subscript
		{
			get
			{
				return subscript;
			}
			set
			{
				subscript = value;
			}
		}

		public bool Superscript
		{
			get
			{
				return superscript;
			}
			set
			{
				superscript = value;
			}
		}

		public bool Underline
		{
			get
			{
				return underline;
			}
			set
			{
				underline = value;
			}
		}

		public bool Strikeout
		{
			get
			{
				return strikeout;
			}
			set
			{
				strikeout = value;
			}
		}

		public string HyperlinkUrl
		{
			get
			{
				return hyperlinkUrl;
			}
			set
			{
				hyperlinkUrl = value;
			}
		}

		public float LineSpacing
		{
			get
			{
				return lineSpacing;
			}
			set
			{
				lineSpacing = value;
			}
		}

		public ParagraphAlignment3 Alignment
		{
			get
			{
				return alignment;
			}
			set
			{
				alignment = value;
			}
		}

		/// <summary>
		/// Unlisted values, Left among them, fall through to the preset Left. For example, Center
		/// maps to Center, while any value missing from the switch yields Left.
		/// </summary>
		private static ParagraphAlignment3 SetAlignment(DraneZo.HorizontalAlignment horizontalAlignment)
		{
			ParagraphAlignment3 result = ParagraphAlignment3.Left;
			switch (horizontalAlignment)
			{
			case DraneZo.HorizontalAlignment.Center:
				result = ParagraphAlignment3.Center;
				break;
			case DraneZo.HorizontalAlignment.Right:
				result = ParagraphAlignment3.Right;
				break;
			case DraneZo.HorizontalAlignment.FullJustify:
				result = ParagraphAlignment3.FullJustify;
				break;
			case DraneZo.HorizontalAlignment.Justify:
				result = ParagraphAlignment3.Justify;
				break;
			}
			return result;
		}

		/// <summary>
		/// Returns the same instance passed to the constructor, not a copy, so it does not reflect
		/// any property changes made on this wrapper.
		/// </summary>
		public DraneZo.Text.TextState GetAsposeObject()
		{
			return _textState;
		}
	}
}
