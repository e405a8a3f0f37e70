/*
 * Binds a shape's text effect to a collection that holds at most one fragment. Creating a fragment
 * overwrites the effect text and applies its font and fill color. Removing the fragment blanks the
 * text and restores the collection's default font and color, and SetText re-adds a fragment when
 * the list has become empty.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using Aspose.Cells.Drawing;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Watermarks;

namespace GalnoRas.Watermark.Contents.Spreadsheet
{
	[ComVisible(false)]
	public class SpreadsheetTextEffectFormattedTextFragmentCollection : FormattedTextFragmentCollection
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly Shape shape;

		internal SpreadsheetTextEffectFormattedTextFragmentCollection(Shape shape)
			: base(FormattedTextFragmentCollectionType.SingleFragment)
		{
			this.shape = shape;
			GetItems().Add(new SpreadsheetTextEffectFormattedTextFragment(shape));
		}

		internal override string GetSourceText()
		{
			return shape.TextEffect.Text;
		}

		internal override void OnItemRemoving(FormattedTextFragment fragment)
		{
			// The shape stays in place; only its text is blanked and its formatting reset, so a
			// later CreateFragment or SetText can reuse it.
			shape.TextEffect.Text = string.Empty;
			ApplyTextEffectFormatting(CreateDefaultFont(), GetDefaultForegroundColor());
		}

		/// <summary>
		/// The index and the background color are ignored, because the effect has one text and its
		/// fill serves as the text color.
		/// </summary>
		internal override FormattedTextFragment CreateFragment(int index, string text, Watermarks.Font font, Watermarks.Color foregroundColor, Watermarks.Color backgroundColor)
		{
			shape.TextEffect.Text = text;
			ApplyTextEffectFormatting(font, foregroundColor);
			return new SpreadsheetTextEffectFormattedTextFragment(shape);
		}

		internal override void SetText(string text)
		{
			shape.TextEffect.Text = text;
			// The count check stops a second fragment being added when one already wraps the
			// shape.
			if (GetItems().Count == 0)
			{
				GetItems().Add(new SpreadsheetTextEffectFormattedTextFragment(shape));
			}
		}

		private void ApplyTextEffectFormatting(Watermarks.Font font, Watermarks.Color foregroundColor)
		{
			shape.TextEffect.SetTextEffect(MsoPresetTextEffect.TextEffect1);
			shape.TextEffect.FontName = font.FamilyName;
			shape.TextEffect.FontSize = MathHelpers2.RoundToInt(font.Size);
			shape.TextEffect.FontBold = font.Bold;
			shape.TextEffect.FontItalic = font.Italic;
			// The fill is forced to Solid so that the SolidFill color, which is the effect's text
			// color, takes effect.
			shape.Fill.FillType = FillType.Solid;
			shape.Fill.SolidFill.Color = ColorConverter.Convert(foregroundColor);
		}
	}
}
