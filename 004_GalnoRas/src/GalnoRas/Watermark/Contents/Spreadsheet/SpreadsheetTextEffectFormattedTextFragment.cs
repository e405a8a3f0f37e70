/*
 * Represents a shape's text effect as one fragment. The text is read from the shape on each
 * access, while the font and the color are captured once when the fragment is built.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using Aspose.Cells.Drawing;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Watermarks;

namespace GalnoRas.Watermark.Contents.Spreadsheet
{
	[ComVisible(false)]
	public class SpreadsheetTextEffectFormattedTextFragment : FormattedTextFragment
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly Shape shape;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly Watermarks.Font font;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly Watermarks.Color foregroundColor;

		public override string Text => shape.TextEffect.Text;

		public override Watermarks.Font Font => font;

		public override Watermarks.Color ForegroundColor => foregroundColor;

		public override Watermarks.Color BackgroundColor => Watermarks.Color.Empty;

		internal SpreadsheetTextEffectFormattedTextFragment(Shape shape)
		{
			this.shape = shape;
			// Only the name, size, bold and italic are read from the text effect; underline and
			// strikeout are always passed as false.
			font = FontHelper.CreateFont(shape.TextEffect.FontName, (float)shape.TextEffect.FontSize, shape.TextEffect.FontBold, shape.TextEffect.FontItalic, false, false);
			// For a text effect, the shape's solid fill acts as the text color, which is why
			// BackgroundColor always reports Empty.
			if (shape.Fill.FillType == FillType.Solid && shape.Fill.SolidFill != null)
			{
				foregroundColor = ColorConverter.Convert(shape.Fill.SolidFill.Color);
				return;
			}
			foregroundColor = Watermarks.Color.Empty;
		}
	}
}
