/// <summary>
/// Treats an array of string segments as one string indexed by character position. endOffsets holds
/// each segment's last index in the joined text and is rebuilt after every change, and FindSegment
/// maps a position to a segment through it. Empty segments are replaced with a placeholder string
/// whose length counts in the offsets, and GetSegment turns the placeholder back into an empty
/// string.
/// </summary>
internal sealed class StringSegmentTable
{
	private readonly string[] segments;

	private readonly bool[] flags;

	private int totalLength;

	private readonly int[] endOffsets;

	internal StringSegmentTable(string[] segments)
	{
		this.segments = segments;
		// The passed array is modified in place.
		for (int i = 0; i < this.segments.Length; i++)
		{
			if (this.segments[i].Length == 0)
			{
				this.segments[i] = StringTable.cgza(1247179712);
			}
		}
		endOffsets = new int[this.segments.Length];
		RecalculateOffsets();
	}

	internal StringSegmentTable(string[] segments, bool[] flags)
		: this(segments)
	{
		this.flags = flags;
	}

	internal int GetTotalLength()
	{
		return totalLength;
	}

	internal int GetSegmentCount()
	{
		return segments.Length;
	}

	internal char this[int index] => GetCharAt(index);

	internal bool IsFlagged(int index)
	{
		if (flags == null)
		{
			return false;
		}
		int segment = FindSegment(index);
		int start = 0;
		if (segment > 0)
		{
			// A segment starts one past the previous segment's end offset.
			start = endOffsets[segment - 1] + 1;
		}
		// Only the first character of a segment reports its flag.
		if (index - start == 0)
		{
			return flags[segment];
		}
		return false;
	}

	internal int FindSegment(int index)
	{
		int found = ArrayHelper.crak(endOffsets, 0, endOffsets.Length, index);
		if (found < 0)
		{
			// A negative result r from crak becomes segment -(r+1).
			return -(found + 1);
		}
		return found;
	}

	internal string GetSegment(int index)
	{
		string text = segments[index];
		if (!(text == StringTable.cgza(1247179712)))
		{
			return text;
		}
		return string.Empty;
	}

	internal void SetSegments(string text, int[] splitPoints)
	{
		int start = 0;
		int i = 0;
		for (; i < segments.Length - 1; i++)
		{
			// A split point of 0 empties that segment; with exactly two segments the second one is
			// emptied instead and the loop stops, leaving the whole text in the first.
			if (splitPoints[i] == 0)
			{
				if (segments.Length == 2)
				{
					segments[1] = StringTable.cgza(1247179712);
					break;
				}
				segments[i] = StringTable.cgza(1247179712);
			}
			else
			{
				int count = splitPoints[i] - start;
				string value = text.Substring(start, count);
				segments[i] = value;
				start = splitPoints[i];
			}
		}
		// The last segment reached takes everything after the last split point.
		string rest = text.Substring(start);
		segments[i] = rest;
		RecalculateOffsets();
	}

	private char GetCharAt(int index)
	{
		int segment = FindSegment(index);
		string text = segments[segment];
		int start = 0;
		if (segment > 0)
		{
			start = endOffsets[segment - 1] + 1;
		}
		return text[index - start];
	}

	private void RecalculateOffsets()
	{
		int length = 0;
		for (int i = 0; i < segments.Length; i++)
		{
			length += segments[i].Length;
			// For example lengths 3 and 2 give end offsets 2 and 4 and a total of 5.
			endOffsets[i] = length - 1;
		}
		totalLength = length;
	}
}
