/*
 * Exposes the non-empty text portions of an Aspose.Slides auto shape as formatted text fragments,
 * and keeps the shape's paragraphs in step when fragments are added or removed. The constructor
 * wraps the shape's portions in paragraph order and skips those with null or empty text, so a
 * fragment position counts non-empty portions only. CreateFragment uses that same count to find a
 * paragraph and then a raw portion index. It builds a styled portion and inserts it there. Removal
 * searches the paragraphs for the fragment's portion. The background color belongs to the shape's
 * fill, so each wrapped fragment reads it from the shape.
 */
using Aspose.Slides;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Watermarks;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using Color = GalnoRas.Watermark.Watermarks.Color;
using Font = GalnoRas.Watermark.Watermarks.Font;

namespace GalnoRas.Watermark.Contents.Presentation 
{
	/// <summary>Collection of presentation formatted text fragments</summary>
	[ComVisible(false)]
	public class PresentationFormattedTextFragmentCollection : FormattedTextFragmentCollection 
	{
		private readonly IAutoShape autoShape;

		internal PresentationFormattedTextFragmentCollection(IAutoShape shape) : base(FormattedTextFragmentCollectionType.UnlimitedFragments) 
		{
			autoShape = shape;
			LoadFragments();
		}

		internal override string GetText() 
		{
			return autoShape.TextFrame.Text;
		}

		internal override void OnItemRemoving(FormattedTextFragment formattedTextFragment) 
		{
			var presFormattedTextFragment = (PresentationFormattedTextFragment)formattedTextFragment;
            foreach (IParagraph paragraph in autoShape.TextFrame.Paragraphs) 
			{
				// Only the first paragraph holding the portion is changed, and then the search
				// stops; if no paragraph holds it, nothing is removed.
				if (paragraph.Portions.Contains(presFormattedTextFragment.GetPortion())) 
				{
					paragraph.Portions.Remove(presFormattedTextFragment.GetPortion());
                    return;
				}
			}
		}

		internal override FormattedTextFragment CreateFragment(int position, string text, Font font, Color foreColor, Color backgrColor) 
		{
			IParagraph paragraph = null;

            // Each paragraph's non-empty count is subtracted until the position fits; with counts
            // 2 and 3 and position 4, the first paragraph fails (4 > 2), leaving 2, which fits the
            // second; position 2 picks the end of the first paragraph because of <=.
            int relParagraphPosition = position;
			foreach (IParagraph p in autoShape.TextFrame.Paragraphs) 
			{
				int nonEmptyCount = p.Portions.Count - CountEmptyPortions(p.Portions);
				if (relParagraphPosition <= nonEmptyCount) 
				{
					paragraph = p;
					break;
				}

				relParagraphPosition -= nonEmptyCount;
			}

			// A position greater than the total non-empty count matches no paragraph.
			if (paragraph == null)
			{
				throw new InvalidOperationException("Could not find element position.");
			}

			var portion = new Portion(text);
			portion.PortionFormat.LatinFont = new FontData(font.FamilyName);
			portion.PortionFormat.FontHeight = font.Size;
			portion.PortionFormat.FontBold = font.Bold ? NullableBool.True : NullableBool.False;
			portion.PortionFormat.FontItalic = font.Italic ? NullableBool.True : NullableBool.False;
			portion.PortionFormat.FontUnderline = font.Underline ? TextUnderlineType.Single : TextUnderlineType.None;
			portion.PortionFormat.StrikethroughType = font.Strikeout ? TextStrikethroughType.Single : TextStrikethroughType.None;

            // The fill is set on the whole shape, so an empty background color removes the fill
            // behind every fragment in it, not just the new one.
            if (!backgrColor.IsEmpty) 
			{
				autoShape.FillFormat.FillType = FillType.Solid;
				autoShape.FillFormat.SolidFillColor.Color = ColorConverter.ToColor(backgrColor);
			}
			else 
			{
				autoShape.FillFormat.FillType = FillType.NoFill;
			}

			// With an empty fore color the portion's fill is left as it is.
			if (!foreColor.IsEmpty) 
			{
				portion.PortionFormat.FillFormat.FillType = FillType.Solid;
				portion.PortionFormat.FillFormat.SolidFillColor.Color = ColorConverter.ToColor(foreColor);
			}

			// Turns the relative position into a raw index by passing portions until that many
			// non-empty ones are skipped; for portions "", "a", "", "b" and position 1 the index
			// becomes 2, so the insert lands before the second empty portion.
			int insertPosition = 0;
			for (int nonEmpty = 0; nonEmpty < relParagraphPosition; ++insertPosition)
			{
				if (!string.IsNullOrEmpty(paragraph.Portions[insertPosition].Text)) ++nonEmpty;
			}
			paragraph.Portions.Insert(insertPosition, portion);

			return WrapPortion(portion);
		}

		/// <summary>
		/// Counts null or empty texts.
		/// </summary>
		private static int CountEmptyPortions(IPortionCollection portions) 
		{
			int emptyPortionsCount = 0;
			for (int i = 0; i < portions.Count; ++i) 
			{
				if (string.IsNullOrEmpty(portions[i].Text)) ++emptyPortionsCount;
			}

			return emptyPortionsCount;
		}

		private PresentationFormattedTextFragment WrapPortion(IPortion portion) 
		{
            // A shape without a solid fill gives Color.Empty.
            System.Drawing.Color backgroundColor = autoShape.FillFormat.FillType == FillType.Solid ? autoShape.FillFormat.SolidFillColor.Color : System.Drawing.Color.Empty;
            return new PresentationFormattedTextFragment(portion, backgroundColor);
		}

		private void LoadFragments() 
		{
			foreach (IParagraph paragraph in autoShape.TextFrame.Paragraphs)
			{
                foreach (IPortion portion in paragraph.Portions)
				{
					if (!string.IsNullOrEmpty(portion.Text))
					{
						// Empty portions get no fragment, which matches the counting in
						// CreateFragment.
						this.GetItems().Add(WrapPortion(portion));
					}
				}
			}
		}
	}
}
