/*
 * Turns the scaled glyph advances of a text run into segments for output. BuildSegments walks the
 * indexed keys and drops values equal to the default. It groups the values of consecutive keys,
 * storing runs of one repeated value as start, end and value, and other runs as start plus their
 * values. WriteSegments then writes the segments in build order inside one array.
 */
using System.Collections.Generic;

/// <summary>
/// Encodes values as a list of repeated and literal segments.
/// </summary>
internal sealed partial class ValueRunEncoder : ElementBase3
{
	private readonly List<Segment> mSegments = new List<Segment>();

	public ValueRunEncoder(ExportContext6 context)
		: base(context)
	{
	}

	/// <summary>
	/// Splits the values that differ from the default value into repeated and literal segments.
	/// </summary>
	public void BuildSegments(IndexedList<int> indices, TextRunProperties run, int defaultValue)
	{
		IndexList values = new IndexList();
		int value;
		int start = 0;
		int repeatedValue;
		bool isRepeat;
		int last = 0;
		repeatedValue = 0;
		isRepeat = false;

		for (int i = 0; i < indices.GetCount(); i++)
		{
			int key = indices.GetKey(i);
			int glyphIndex = indices.GetValue(i);
			value = GlyphMapper2.ScaleWidth(run.GetGlyphs().GetGlyph(glyphIndex).GetAdvance(), run.GetWidth());
			if (value == defaultValue)
				continue;

			// A gap in the keys closes the current group. The group becomes a repeat segment only
			// if it holds more than one equal value.
			if (values.GetCount() > 0 && key != last + 1)
			{
				if (isRepeat && values.GetCount() > 1)
					mSegments.Add(new RepeatSegment(start, last, repeatedValue));
				else
					mSegments.Add(new LiteralSegment(start, values.ToArray()));

				values.Clear();
			}

			if (values.GetCount() == 0)
			{
				values.Add(value);
				start = key;
				last = key;
				repeatedValue = value;
				isRepeat = true;
			}
			else
			{
				if (isRepeat && value != repeatedValue)
				{
					// A repeat of at least 5 values that meets a different value is emitted, and a
					// new group starts at that value. A shorter repeat turns into a literal group
					// instead; for example, 7, 7 then 9 becomes a literal of 7, 7, 9.
					if (values.GetCount() >= 5)
					{
						mSegments.Add(new RepeatSegment(start, last, repeatedValue));
						values.Clear();
						values.Add(value);
						start = key;
						last = key;
						repeatedValue = value;
						isRepeat = true;
						continue;
					}

					isRepeat = false;
				}

				// While the group is literal, repeatedValue tracks the previous value. If 5
				// trailing values already equal the new one, the prefix is emitted as a literal
				// and the rest becomes a repeat. For example, [1, 2, 3, 3, 3, 3, 3] plus 3 emits
				// literal [1, 2] and keeps six 3s.
				if (!isRepeat && value == repeatedValue && CountTrailing(values, value) >= 5)
				{
					int literalCount = values.GetCount() - CountTrailing(values, value);
					mSegments.Add(new LiteralSegment(start, values.GetRange(0, literalCount).ToArray()));
					values.RemoveRange(0, literalCount);
					start += literalCount;
					isRepeat = true;
				}

				values.Add(value);
				last = key;
				repeatedValue = value;
			}
		}

		// The final group is flushed the same way, so a lone value is always written as a literal.
		if (values.GetCount() > 0)
		{
			if (isRepeat && values.GetCount() > 1)
			{
				mSegments.Add(new RepeatSegment(start, last, repeatedValue));
				return;
			}

			mSegments.Add(new LiteralSegment(start, values.ToArray()));
		}
	}

	/// <summary>
	/// Counts how many values at the end of the list are equal to the given value.
	/// </summary>
	private static int CountTrailing(IndexList values, int value)
	{
		// For example, [4, 5, 5] with value 5 gives 2. A list whose values all match returns its
		// full count.
		for (int i = values.GetCount() - 1; i >= 0; i--)
		{
			if (values[i] != value)
				return values.GetCount() - 1 - i;
		}

		return values.GetCount();
	}

	protected override void WriteSegments(ElementWriter2 writer)
	{
		writer.BeginArray();
		for (int i = 0; i < mSegments.Count; i++)
		{
			mSegments[i].Write(writer);
			// A separator is written only between segments, and only after a segment whose
			// NeedsSeparator is true.
			if (i < mSegments.Count - 1 && mSegments[i].NeedsSeparator())
				writer.WriteSeparator();
		}
		writer.EndArray();
	}

	private abstract class Segment
	{
		public abstract void Write(ElementWriter2 writer);

		public abstract bool NeedsSeparator();
	}

	private sealed partial class RepeatSegment : Segment
	{
		private readonly int mStart;
		private readonly int mEnd;
		private readonly int mValue;

		public RepeatSegment(int start, int end, int value)
		{
			mStart = start;
			mEnd = end;
			mValue = value;
		}
	}

	private sealed partial class LiteralSegment : Segment
	{
		private readonly int mStart;
		private readonly int[] mValues;

		public LiteralSegment(int start, int[] values)
		{
			mStart = start;
			mValues = values;
		}
	}
}
