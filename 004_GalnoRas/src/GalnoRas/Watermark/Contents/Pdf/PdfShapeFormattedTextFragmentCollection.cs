/*
 * Formatted-text fragments backed by a shape's XForm. Construction absorbs the form's text in
 * flatten mode, loads every segment and sorts them. Each new fragment becomes a segment of the
 * last absorbed TextFragment. The shape's BBox, and then the canvas BBox, grow to contain the new
 * segment.
 */
using System.Runtime.InteropServices;
using DraneZo;
using DraneZo.Operators;
using DraneZo.Text;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Watermarks;

namespace GalnoRas.Watermark.Contents.Pdf
{
	/// <summary>
	/// Represents a collection of PDF formatted text fragments that is built on basket of a PDF shape.
	/// </summary>
	[ComVisible(false)]
	public class PdfShapeFormattedTextFragmentCollection : PdfFormattedTextFragmentCollection
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly DraneZo.XForm shape;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly DraneZo.XForm canvasXObject;
		/// <summary>
		/// Re-absorbed from the shape whenever its contents are changed.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private TextFragmentCollection textFragments;

		internal PdfShapeFormattedTextFragmentCollection(DraneZo.XForm shape, DraneZo.XForm canvasXObject)
		{
			this.shape = shape;
			this.canvasXObject = canvasXObject;
			Initialize();
		}

		internal override GalnoRas.Watermark.Search.FormattedTextFragment CreateFragment(int index, string text, GalnoRas.Watermark.Watermarks.Font font, GalnoRas.Watermark.Watermarks.Color color, GalnoRas.Watermark.Watermarks.Color highlightColor)
		{
			TextSegment segment = PdfFormattedTextFragmentCollection.CreateTextSegment(text, font, color, highlightColor);
			ShowText showText = null;
			TextFragment fragment;
			if ((GetItems().Count == 0))
			{
				showText = null;
				// A shape with no text yields no fragment to hold the segment, so a temporary
				// empty ShowText is inserted after any leading GSave operators.
				if ((textFragments.Count == 0))
				{
					int gsaveIndex = 1;
					while ((gsaveIndex <= shape.Contents.Count) && (shape.Contents[gsaveIndex] is GSave))
					{
						gsaveIndex++;
					}
					showText = new ShowText();
					shape.Contents.Insert(gsaveIndex, showText);
					textFragments = AbsorbTextFragments();
				}
				fragment = textFragments[textFragments.Count];
				segment.Position = new Position(fragment.Position.XIndent, fragment.Position.YIndent);
				fragment.Segments.Add(segment);
				shape.BBox = shape.BBox.Join(segment.Rectangle);
				// The temporary operator is deleted again and the fragments re-absorbed, so the
				// list matches the shape's actual contents.
				if (showText != null)
				{
					shape.Contents.Delete(showText.Index);
					textFragments = AbsorbTextFragments();
				}
			}
			else
			{
				// The new segment is placed relative to index, every existing segment is shifted
				// after it, and the shape box is rebuilt as the union of all segment rectangles.
				PositionSegment(index, segment, font);
				Rectangle segmentCropBox = Rectangle.Empty;
				foreach (TextFragment textFragment in textFragments)
				{
					foreach (TextSegment simpleSegment in textFragment.Segments)
					{
						PdfFormattedTextFragmentCollection.ShiftSegmentAfter(simpleSegment, segment);
						segmentCropBox = segmentCropBox.Join(simpleSegment.Rectangle);
					}
				}
				fragment = textFragments[textFragments.Count];
				fragment.Segments.Add(segment);
				shape.BBox = segmentCropBox.Join(segment.Rectangle);
			}
			// Keeps the canvas box large enough to contain the grown shape box.
			canvasXObject.BBox = canvasXObject.BBox.Join(shape.BBox);
			return new PdfFormattedTextFragment(fragment, segment);
		}

		private void Initialize()
		{
			textFragments = AbsorbTextFragments();
			foreach (TextFragment fragm in textFragments)
			{
				AddSegments(fragm);
			}
			SortFragments();
		}

		private DraneZo.Text.TextFragmentCollection AbsorbTextFragments()
		{
			DraneZo.Text.TextFragmentAbsorber absorber = new DraneZo.Text.TextFragmentAbsorber { ExtractionOptions = { FormattingMode = DraneZo.Text.TextExtractionOptions.TextFormattingMode.Flatten } };
			absorber.Visit(shape);
			return absorber.TextFragments;
		}
	}
}
