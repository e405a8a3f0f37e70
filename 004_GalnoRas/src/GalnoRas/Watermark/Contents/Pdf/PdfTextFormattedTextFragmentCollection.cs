/*
 * Formatted-text fragments for a single TextFragment on a page. Inserting a segment rewrites the
 * target's segments in order and pushes other page text on the same line to the right. Removing a
 * segment pulls that text left by the removed width. SetText replaces the whole text once
 * fragments exist.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DraneZo;
using DraneZo.Text;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Watermarks;

namespace GalnoRas.Watermark.Contents.Pdf
{
	/// <summary>
	/// Represents a collection of PDF formatted text fragments.
	/// </summary>
	[ComVisible(false)]
	public class PdfTextFormattedTextFragmentCollection : PdfFormattedTextFragmentCollection
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly TextFragment target;

		internal PdfTextFormattedTextFragmentCollection(TextFragment target)
		{
			this.target = target;
			AddSegments(target);
			SortFragments();
		}

		internal override void SetText(string text)
		{
			// With no fragments the text goes through Add. Otherwise it replaces the target's
			// text, with null becoming empty, and the items are reloaded from it.
			if ((GetItems().Count == 0))
			{
				Add(text);
				return;
			}
			target.Text = ((text != null) ? text : string.Empty);
			GetItems().Clear();
			AddSegments(target);
		}

		internal override void OnItemRemoving(FormattedTextFragment item)
		{
			PdfFormattedTextFragment formattedTextFragment = (PdfFormattedTextFragment)item;
			// The width is read before the base removal, because the shift afterwards uses it.
			double fragmentWidth = formattedTextFragment.GetTextSegment().Rectangle.Width;
			base.OnItemRemoving(item);
			// The search area runs from just right of the target to the page width, within the
			// target's vertical band. The text found there moves left but never past the target's
			// right edge.
			Rectangle rectangle = new Rectangle(target.Rectangle.URX + 1, target.Rectangle.LLY, target.Page.Rect.Width, target.Rectangle.URY);
			List<FormattedTextFragment> fragments = FindFragments(rectangle);
			double minRightPosition = target.Rectangle.URX;
			ShiftFragments(fragments, formattedTextFragment.GetTextSegment(), minRightPosition, -fragmentWidth);
		}

		internal override FormattedTextFragment CreateFragment(int index, string text, GalnoRas.Watermark.Watermarks.Font font, GalnoRas.Watermark.Watermarks.Color color, GalnoRas.Watermark.Watermarks.Color highlightColor)
		{
			TextSegment segment = PdfFormattedTextFragmentCollection.CreateTextSegment(text, font, color, highlightColor);
			if ((GetItems().Count == 0))
			{
				segment.Position = new Position(target.Position.XIndent, target.Position.YIndent);
			}
			else
			{
				PositionSegment(index, segment, font);
			}
			// Tracks the farthest right edge of the new and existing segments, so that later text
			// is never placed left of it.
			double minRightPosition = segment.Rectangle.URX;
			// Cloned before the target's text is cleared, so the search area uses the original
			// bounds.
			Rectangle segmentCropBox = (Rectangle)target.Rectangle.Clone();
			foreach (PdfFormattedTextFragment fragment in GetItems())
			{
				// Each existing segment is copied and shifted after the new one. The original is
				// emptied and the wrapper points at the copy.
				TextSegment prevSegment = new TextSegment(fragment.GetTextSegment().Text);
				prevSegment.TextState = fragment.GetTextSegment().TextState;
				prevSegment.Position = fragment.GetTextSegment().Position;
				prevSegment.BaselinePosition = fragment.GetTextSegment().BaselinePosition;
				PdfFormattedTextFragmentCollection.ShiftSegmentAfter(prevSegment, segment);
				fragment.GetTextSegment().Text = string.Empty;
				fragment.SetTextSegment(prevSegment);
				if (minRightPosition < prevSegment.Rectangle.URX)
				{
					minRightPosition = prevSegment.Rectangle.URX;
				}
			}
			double fragmentWidth = segment.Rectangle.Width;
			target.Text = string.Empty;

			Rectangle rectangle = new Rectangle(segmentCropBox.URX + 1, segmentCropBox.LLY, target.Page.Rect.Width, segmentCropBox.URY);
			List<FormattedTextFragment> fragments = FindFragments(rectangle);
			ShiftFragments(fragments, segment, minRightPosition, fragmentWidth);

			// Rebuilds the segments in order, putting the new one before the item at index. For
			// items A, B and index 1 the result is A, new, B; an index of Count or more appends it
			// last.
			for (int i = 0; i < GetItems().Count; i++)
			{
				if (i == index)
				{
					target.Segments.Add(segment);
				}
				target.Segments.Add((((PdfFormattedTextFragment)GetItems()[i]).GetTextSegment()));
			}
			if (GetItems().Count <= index)
			{
				target.Segments.Add(segment);
			}

			return new PdfFormattedTextFragment(target, segment);
		}

		private List<GalnoRas.Watermark.Search.FormattedTextFragment> FindFragments(Rectangle rectangle)
		{
			// Searches the whole page within the rectangle, one entry per segment, sorted by
			// PositionComparer.
			TextFragmentAbsorber absorber = new TextFragmentAbsorber();
			absorber.TextSearchOptions.Rectangle = rectangle;
			target.Page.Accept(absorber);
			List<GalnoRas.Watermark.Search.FormattedTextFragment> result = new List<FormattedTextFragment>();
			foreach (TextFragment fragment in absorber.TextFragments)
			{
				foreach (TextSegment segment in fragment.Segments)
				{
					result.Add(new PdfFormattedTextFragment(fragment, segment));
				}
			}
			result.Sort(new PositionComparer());
			return result;
		}

		/// <summary>
		/// Segments on another line than segment are skipped. Each remaining one moves right by
		/// fragmentWidth but never left of minRightPosition, and its right edge becomes the new
		/// minimum. With width 20, minimum 100 and x 70, the sum 90 is below 100, so the segment
		/// lands at 100.
		/// </summary>
		private static void ShiftFragments(IEnumerable<FormattedTextFragment> fragments, TextSegment segment, double minRightPosition, double fragmentWidth)
		{
			TextSegment prevSegment = null;
			foreach (FormattedTextFragment fragment in fragments)
			{
				TextSegment current = ((PdfFormattedTextFragment)fragment).GetTextSegment();
				prevSegment = current;
				if (!PdfFormattedTextFragmentCollection.AreOnSameLine(prevSegment, segment))
				{
					continue;
				}
				prevSegment.Position = (prevSegment.Position.XIndent + fragmentWidth) < minRightPosition ? new Position(minRightPosition, prevSegment.Position.YIndent) :new Position(prevSegment.Position.XIndent + fragmentWidth, prevSegment.Position.YIndent);
				double urxCurrent = prevSegment.Rectangle.URX;
				minRightPosition = urxCurrent;
			}
		}
	}
}
