/*
 * Cuts positioned text chunks wherever their horizontal midline crosses a hidden exclusion region,
 * then joins neighbouring pieces into merged runs. Layout fixes the order: split, wrap each piece
 * in a MergedChunk, merge with factor 1, sort, merge again with the looser factor 0.5, then drop
 * entries flagged as duplicates. The mergedChunks field is the state these steps share, and
 * CreateMergedChunks must run before the merge, sort and duplicate steps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

internal sealed partial class TextFlowLayout
{
	/// <summary>
	/// Each merge pass replaces this list; Layout returns the last one.
	/// </summary>
	private List<MergedChunk> mergedChunks;

	public TextFlowLayout() { }

	internal IEnumerable<MergedChunk> Layout(IEnumerable<Item2> chunks, ItemList<Segment3> exclusionRegions)
	{
		CreateMergedChunks(SplitOnHiddenTextRegions(chunks, exclusionRegions));
		MergeChunks(exclusionRegions, 1f);
		SortChunks();
		MergeChunks(exclusionRegions, 0.5f);
		RemoveDuplicates();
		return mergedChunks;
	}

	/// <summary>
	/// Splits chunks by hidden text regions.
	/// </summary>
	private static IEnumerable<Item2> SplitOnHiddenTextRegions(IEnumerable<Item2> chunks, ItemList<Segment3> exclusionRegions)
	{
		// The rented buffer holds, for one chunk at a time, the hidden regions that chunk crosses;
		// it is sized to the region count because a chunk can cross all of them.
		using (IDisposableStore<Segment3> store = BufferPool4<Segment3>.Shared().Rent(exclusionRegions.Count()))
		{
			IStream<Segment3> stream = store.Open();
			SpanView<Segment3> buffer = stream.AsSpan();
			SpanView<Segment3> hiddenRegions = buffer.Slice(0, exclusionRegions.Count());
			List<Item2> result = new List<Item2>();
			foreach (Item2 chunk in chunks)
			{
				// A chunk counts as crossing a region when the segment through its vertical
				// middle, from left edge to right edge, crosses that region.
				PointF start = new PointF(chunk.GetRect().Left, chunk.GetRect().Top + chunk.GetRect().Height / 2.0f);
				PointF end = new PointF(chunk.GetRect().Right, chunk.GetRect().Top + chunk.GetRect().Height / 2.0f);
				int splits = 0;
				for (int i = 0; i < exclusionRegions.Count(); ++i)
				{
					Segment3 exclusionRegion = exclusionRegions[i];
					if (exclusionRegion.GetKind() == SegmentKind.Hidden && GeometryHelpers.CrossesSegment(start, end, exclusionRegion))
					{
						hiddenRegions[splits++] = exclusionRegion;
					}
				}

				if (splits > 0)
				{
					IEnumerable<Item2> split = SplitByHiddenTextRegions(chunk, hiddenRegions.Slice(0, splits));
					result.AddRange(split);
				}
				else
				{
					result.Add(chunk);
				}
			}

			return result;
		}
	}

	private static IEnumerable<Item2> SplitByHiddenTextRegions(Item2 chunk, ItemList<Segment3> hiddenRegions)
	{
		if (chunk.IsUnsplittable())
		{
			return new[] { chunk };
		}

		// Regions are sorted by left edge so the pieces come out left to right.
		Segment3[] orderedRegions = hiddenRegions.ToArray();
		Array.Sort(orderedRegions, CompareHiddenTextRegions);

		List<float> symbolWidths = new List<float>();
		float left = chunk.GetRect().Left;
		foreach (Segment3 region in orderedRegions)
		{
			// Each width is the gap from the previous cut. For example, a chunk left of 10 with
			// regions at 30 and 50 gives widths 20 and 20.
			symbolWidths.Add(region.GetLeft() - left);
			left = region.GetLeft();
		}

		List<Item2> result = new List<Item2>();
		StringBuilder charSplit = new StringBuilder(chunk.GetText());
		StringBuilder preRegion = new StringBuilder();
		IFontDescriptor font = chunk.GetFont();
		float splitPoint = 0;
		foreach (float symbolWidth in symbolWidths)
		{
			int index = 0;
			// Characters are added until the scaled measured width reaches the gap. Index restarts
			// at 0 because the text already cut off has been removed from charSplit.
			while (font.MeasureString(FontResolver.ToCharCodes(preRegion.ToString())).Width * chunk.GetScale() < symbolWidth && index < charSplit.Length)
			{
				preRegion.Append(charSplit[index]);
				++index;
			}

			if (preRegion.Length > 0)
			{
				// The last character added is dropped from this piece and stays in the remaining
				// text.
				preRegion.Remove(preRegion.Length - 1, 1);
				result.Add(CreateChunk(chunk, splitPoint, preRegion));
				charSplit.Remove(0, preRegion.Length);
				preRegion.Clear();
			}

			// splitPoint adds up the gaps, so each piece starts at the chunk's x plus the sum of
			// the earlier gaps.
			splitPoint += symbolWidth;
		}

		// The text left after the last cut becomes the final piece, even if it is empty.
		result.Add(CreateChunk(chunk, splitPoint, charSplit));
		return result;
	}

	private static int CompareHiddenTextRegions(Segment3 lhs, Segment3 rhs)
	{
		// Math.Sign turns the float difference into -1, 0 or 1, and equal left edges compare as 0.
		return Math.Sign(lhs.GetLeft() - rhs.GetLeft());
	}

	private static Item2 CreateChunk(Item2 originChunk, float symbolWidth, StringBuilder chunkText)
	{
		PointF location = new PointF(originChunk.GetLocation().X + symbolWidth, originChunk.GetLocation().Y);
		string text = chunkText.ToString();
		SizeF size = originChunk.GetFont().MeasureString(FontResolver.ToCharCodes(text));
		size.Width *= originChunk.GetScale();

		ShapeNode2 symbol = new ShapeNode2(originChunk.GetFont().FontOptions(), originChunk.GetFontSize(), originChunk.GetFontStyle(), location, text, size,
			originChunk.GetColor());

		RectangleF? clip = originChunk.GetClip();
		if (clip != null)
		{
			RectangleF originClip = originChunk.GetClip().Value;
			if (!originClip.IsEmpty)
			{
				// The clip keeps the piece's share of the original width. For example, a piece 40
				// wide from a rect 100 wide with a clip 80 wide gets a clip 32 wide, shifted right
				// by the offset.
				float clipScale = size.Width / originChunk.GetRect().Width;
				float width = clipScale * originClip.Width;
				float x = originClip.X + symbolWidth;
				float right = x + width;
				if (right > originClip.Right)
				{
					// A clip that would pass the original clip's right edge is trimmed there, and
					// never below zero width.
					width = Math.Max(0, originClip.Right - x);
				}

				clip = new RectangleF(x, originClip.Y, width, originClip.Height);
			}
		}

		Item2 result = new Item2(symbol, originChunk.GetFont(), clip, null);
		result.SourceIndex(originChunk.SourceIndex());
		result.SetScale(originChunk.GetScale());
		return result;
	}

	private void SortChunks()
	{
		mergedChunks.Sort(CompareChunks);
	}

	private void CreateMergedChunks(IEnumerable<Item2> chunks)
	{
		mergedChunks = new List<MergedChunk>();
		foreach (Item2 chunk in chunks)
		{
			mergedChunks.Add(new MergedChunk(chunk, !string.IsNullOrWhiteSpace(chunk.GetText())));
		}
	}

	private void MergeChunks(ItemList<Segment3> exclusionRegions, float minOverlapFactor)
	{
		if (mergedChunks.Count == 0)
			return;

		MergedChunk curr = mergedChunks[0];

		// This local list shadows the field, which is read through this until the last line swaps
		// it in.
		List<MergedChunk> mergedChunks = new List<MergedChunk>();

		int nextIndex = 0;
		while (curr != null)
		{
			MergedChunk next = nextIndex < this.mergedChunks.Count - 1 ? this.mergedChunks[++nextIndex] : null;

			if (next != null && curr.CanMerge(next) && curr.AreOverlapping(next) &&
				curr.IsAlmostOverlapping(next, minOverlapFactor))
			{
				// The link from curr to next is tested against every exclusion region. A chunk
				// that has already merged uses its previous last point instead of its vertical
				// middle.
				if (!GeometryHelpers.CrossesAnySegment(curr.MergedToPrev() ? curr.PrevLastPoint() : curr.VerticalMiddle(),
					next.MergedToPrev() ? next.PrevLastPoint() : next.VerticalMiddle(), exclusionRegions))
				{
					curr.MergeNext(next);
					// curr stays in place, so it can absorb more following chunks before it is
					// added to the list.
					continue;
				}
			}

			mergedChunks.Add(curr);

			curr = next;
		}

		this.mergedChunks = mergedChunks;
	}

	private void RemoveDuplicates()
	{
		mergedChunks = mergedChunks.Where(x => !x.IsDuplicate).ToList();
	}
}
