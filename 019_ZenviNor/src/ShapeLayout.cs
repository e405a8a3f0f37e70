/*
 * Holds shape layout values and an array of spans, and BuildRegion converts the spans into a
 * StoreHandle region. Each span covers rows from its GetFlags value up to, but not including, its
 * GetVersion value. Every entry in the span removes one single-row rectangle per covered row from
 * a region that was committed first.
 */
using System.Collections.Generic;

internal sealed class ShapeLayout : ShallowCloneable
{
	private short originX;
	private short originY;
	private int sequenceNumber;
	private short widthUnits;
	private short heightUnits;
	private short depth;
	private Int16Bounds anchor;
	private RecordHeader11[] spans;
	internal short GetOriginX() => originX;
	internal void SetOriginX(short value) => originX = value;
	internal short GetOriginY() => originY;
	internal void SetOriginY(short value) => originY = value;
	internal int GetSequenceNumber() => sequenceNumber;
	internal void SetSequenceNumber(int value) => sequenceNumber = value;
	internal short GetWidthUnits() => widthUnits;
	internal void SetWidthUnits(short value) => widthUnits = value;
	internal short GetHeightUnits() => heightUnits;
	internal void SetHeightUnits(short value) => heightUnits = value;
	internal short GetDepth() => depth;
	internal void SetDepth(short value) => depth = value;
	internal Int16Bounds GetAnchor() => anchor;
	internal void SetAnchor(Int16Bounds value) => anchor = value;
	internal RecordHeader11[] GetSpans() => spans;
	internal void SetSpans(RecordHeader11[] value) => spans = value;
	internal StoreHandle BuildRegion()
	{
		int row;
		StoreHandle region = new StoreHandle();
		region.Commit();
		// Spans must be assigned before this call; if the array is null, the foreach throws.
		foreach (RecordHeader11 span in GetSpans())
		{
			// Example: a span with flags 2, version 4 and two entries issues four Remove calls,
			// for rows 2 and 3 of each entry. If flags are not below version, the span issues
			// none.
			for (row = span.GetFlags(); row < span.GetVersion(); row++)
			{
				foreach (DimensionsRecord entry in span.GetEntries())
				{
					// The entry width and height become the first and third rectangle arguments,
					// and row and row + 1 become the second and fourth.
					region.Remove(new IntRectangle((int)entry.GetWidth(), row, (int)entry.GetHeight(), row + 1));
				}
			}
		}
		return region;
	}
}
