/*
 * Wraps a FontSpec and exposes its color, a System.Drawing Font and a double-underline flag. The
 * Font is built from the spec on first read and cached, while assigning a Font stores it and
 * writes its name, size and style flags back into the spec.
 */
using System.Drawing;

namespace Aspose.Cells.GridDesktop.Data
{
	public class GridFont
	{
		private FontSpec fontSpec;

		private Font cachedFont;

		internal GridFont(FontSpec spec)
		{
			fontSpec = spec;
		}

		internal GridFont(Style style)
		{
			// Shares the FontSpec of the style's own GridFont, so edits made here write through to
			// that style.
			fontSpec = (style.GetFont()).fontSpec;
		}

		public Color color
		{
			get
			{
				// Alpha is stripped both on read and on write.
				return Style.StripAlpha(fontSpec.tjj());
			}
			set
			{
				fontSpec.tig(Style.StripAlpha(value));
			}
		}

		public Font font
		{
			get
			{
				if (cachedFont == null)
				{
					// Size is passed as whatever tiz returns; the setter writes size truncated to
					// int through tit.
					cachedFont = new Font(fontSpec.tjc(), fontSpec.tiz(), fontSpec.tjs());
				}
				return cachedFont;
			}
			set
			{
				cachedFont = value;
				fontSpec.tjc(value.Name);
				fontSpec.tit((int)value.Size);
				fontSpec.tip(value.Bold);
				fontSpec.tig(value.Italic);
				// Underline is stored as TextAlignment 1 when set and 0 when not; DoubleUnderLine
				// uses value 2 in the same slot.
				fontSpec.tig((TextAlignment)(value.Underline ? 1 : 0));
				fontSpec.tig((BrushStyle)(value.Strikeout ? 0 : 2));
			}
		}

		public bool DoubleUnderLine
		{
			get
			{
				return fontSpec.tja() == (TextAlignment)2;
			}
			set
			{
				if (value)
				{
					fontSpec.tig((TextAlignment)2);
				}
				else
				{
					fontSpec.tig((TextAlignment)1);
				}
			}
		}
	}
}
