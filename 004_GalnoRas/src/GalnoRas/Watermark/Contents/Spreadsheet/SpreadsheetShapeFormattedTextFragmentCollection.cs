/*
 * Exposes the formatted runs of an Aspose.Cells shape's text as a list of fragments and keeps
 * edits to that list in step with the shape. The constructor walks the shape's FontSetting runs,
 * cuts each run's text out of shape.Text, and pairs it with the shape's solid fill color. Removing
 * a fragment deletes that run's character range from the text body. Creating a fragment inserts
 * text at the character offset of the requested run, then restyles that run and the fill of the
 * whole shape.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Watermarks;

namespace GalnoRas.Watermark.Contents.Spreadsheet
{
	[ComVisible(false)]
	public class SpreadsheetShapeFormattedTextFragmentCollection : FormattedTextFragmentCollection
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly Shape shape;

		internal SpreadsheetShapeFormattedTextFragmentCollection(Shape shape)
			: base(FormattedTextFragmentCollectionType.UnlimitedFragments)
		{
			this.shape = shape;
			FontSetting fontSetting = default(FontSetting);
			foreach (FontSetting item in shape.TextBody)
			{
				// Zero-length runs hold no characters, so they get no fragment and leave a gap
				// between run positions and fragment positions.
				if (item.Length <= 0)
				{
					continue;
				}
				fontSetting = item;
				string text = shape.Text.Substring(fontSetting.StartIndex, fontSetting.Length);
				// The background comes from the fill of the whole shape, so every fragment gets
				// the same color. It is Color.Empty unless the fill is solid.
				bool flag = shape.Fill.FillType == FillType.Solid && shape.Fill.SolidFill != null;
				System.Drawing.Color backgroundColor = System.Drawing.Color.Empty;
				if (flag)
				{
					backgroundColor = shape.Fill.SolidFill.Color;
				}
				SpreadsheetShapeFormattedTextFragment fragment = new SpreadsheetShapeFormattedTextFragment(text, fontSetting, backgroundColor);
				GetItems().Add(fragment);
			}
		}

		internal override string GetSourceText()
		{
			return shape.Text;
		}

		internal override void OnItemRemoving(FormattedTextFragment fragment)
		{
			FontSetting fontSetting = ((SpreadsheetShapeFormattedTextFragment)fragment).GetFontSetting();
			// The StartIndex and Length saved in the fragment's FontSetting select the exact
			// characters to cut from the shape text.
			shape.TextBody.DeleteText(fontSetting.StartIndex, fontSetting.Length);
		}

		internal override FormattedTextFragment CreateFragment(int index, string text, Watermarks.Font font, Watermarks.Color foregroundColor, Watermarks.Color backgroundColor)
		{
			int settingIndex = index;
			int offset = 0;
			int i;
			// Maps a fragment index to a run index and a character offset. Each empty run passed
			// moves the target one run further, and the lengths of non-empty runs before the
			// target add up to the offset. Example: run lengths 3, 0, 5 with index 1. At i=0 the
			// offset becomes 3; at i=1 the run is empty, so settingIndex becomes 2; i=2 is the
			// target. The text goes in at offset 3 and run 2 is restyled.
			for (i = 0; i <= settingIndex && i < shape.TextBody.Count; i++)
			{
				if (shape.TextBody[i].Length <= 0)
				{
					settingIndex++;
				}
				else if (i != settingIndex)
				{
					offset += shape.TextBody[i].Length;
				}
			}
			shape.TextBody.InsertText(offset, text);
			// An index past the last run is clamped to the last run after the insert.
			if (settingIndex >= shape.TextBody.Count)
			{
				settingIndex = shape.TextBody.Count - 1;
			}
			FontSetting fontSetting = shape.TextBody[settingIndex];
			fontSetting.Font.Name = font.FamilyName;
			fontSetting.Font.Size = MathHelpers2.RoundToInt(font.Size);
			fontSetting.Font.IsBold = font.Bold;
			fontSetting.Font.IsItalic = font.Italic;
			fontSetting.Font.Underline = ((!font.Underline) ? FontUnderlineType.None : FontUnderlineType.Single);
			fontSetting.Font.IsStrikeout = font.Strikeout;
			if (font.Strikeout)
			{
				fontSetting.Font.StrikeType = TextStrikeType.Single;
			}
			if (!foregroundColor.Equals(Watermarks.Color.Empty))
			{
				fontSetting.Font.ArgbColor = foregroundColor.ToArgb();
			}
			// The fill belongs to the shape, so setting or clearing it here changes the background
			// of every fragment, not just the new one.
			if (!backgroundColor.Equals(Watermarks.Color.Empty))
			{
				shape.Fill.FillType = FillType.Solid;
				shape.Fill.SolidFill.Color = ColorConverter.Convert(backgroundColor);
			}
			else
			{
				shape.Fill.FillType = FillType.None;
			}
			return new SpreadsheetShapeFormattedTextFragment(text, fontSetting, ColorConverter.Convert(backgroundColor));
		}
	}
}
