/*
 * Gathers small text helpers. FontFactory2 turns bold/italic flags into a style for the font
 * registry. SegmentCollection splits a character segment into lines, each paired with its
 * terminator. IndexTag and OffsetTag parse a number out of tag text and apply it to the current
 * document frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class FontFactory2
{
	public static TextFont2 CreateFont(string name, float size, FontStyle3 style)
	{
		return FontRegistry2.GetInstance().CreateFont(name, size, style);
	}

	public static TextFont2 CreateFont(string name, float size, bool bold, bool italic)
	{
		// Combines the flags, so bold and italic together give Bold | Italic.
		FontStyle3 style = FontStyle3.Regular;
		if (bold)
		{
			style |= FontStyle3.Bold;
		}
		if (italic)
		{
			style |= FontStyle3.Italic;
		}
		return CreateFont(name, size, style);
	}
}

/// <summary>
/// Each enumeration gets a fresh enumerator that starts at position 0.
/// </summary>
internal sealed class SegmentCollection : IEnumerable<TextRuns>, IEnumerable
{
	private sealed class SegmentEnumerator : IEnumerator<TextRuns>, IDisposable, IEnumerator
	{
		private readonly CharSegment2 source;

		private readonly ElementKind kind;

		private int position;

		private TextRuns current;

		public SegmentEnumerator(CharSegment2 source, ElementKind kind)
		{
			this.source = source;
			this.kind = kind;
		}

		public TextRuns Current
		{
			get
			{
				return current;
			}
		}

		private void SetCurrent(TextRuns value)
		{
			current = value;
		}

		object IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}

		public void Dispose()
		{
		}

		/// <summary>
		/// Example: for "ab\r\ncd", the first call yields "ab" with a 2-character terminator, the
		/// second yields "cd" with an empty terminator, and the third returns false. Characters
		/// that ElementClassifier cannot classify are never treated as breaks.
		/// </summary>
		public bool MoveNext()
		{
			SetCurrent(null);
			if (position >= source.GetLength())
			{
				return false;
			}
			int i = position;
			bool found = false;
			bool twoChars = false;
			for (; i < source.GetLength() && !found; i++)
			{
				BoundingBox9 charClass;
				if (!ElementClassifier.TryClassify(source[i], out charClass))
				{
					continue;
				}
				// A carriage return ends a line only when an LF follows it or it is the last
				// character; otherwise it stays inside the line.
				if (charClass == BoundingBox9.CarriageReturn)
				{
					if (i + 1 < source.GetLength())
					{
						BoundingBox9 nextClass;
						if (ElementClassifier.TryClassify(source[i + 1], out nextClass) && nextClass == BoundingBox9.LineFeed)
						{
							twoChars = true;
							found = true;
						}
					}
					else
					{
						found = true;
					}
				}
				else if (charClass == BoundingBox9.LineFeed)
				{
					found = true;
				}
			}
			int length = i - position;
			if (found)
			{
				// The loop's i++ runs once after the break character is found, so one is
				// subtracted to keep that character out of the line body.
				length--;
			}
			SetCurrent(new TextRuns(new CharSegment2(source, position, length), kind, new CharSegment2(source, position + length, found ? (twoChars ? 2 : 1) : 0)));
			position = i;
			if (twoChars)
			{
				// Steps past the LF of a CRLF pair.
				position++;
			}
			return true;
		}

		/// <summary>
		/// Only rewinds the position; Current keeps its last value until the next MoveNext call.
		/// </summary>
		public void Reset()
		{
			position = 0;
		}
	}

	private readonly CharSegment2 segment;

	private readonly ElementKind kind;

	public SegmentCollection(CharSegment2 segment, ElementKind kind)
	{
		this.segment = segment;
		this.kind = kind;
	}

	public IEnumerator<TextRuns> GetEnumerator()
	{
		return new SegmentEnumerator(segment, kind);
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}

internal sealed class IndexTag : NumericFormatBase
{
	private int index = -1;

	public IndexTag()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922803099);
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	/// <summary>
	/// Drops the first two characters and the last one, then parses the rest with int.Parse, which
	/// throws on non-digits; for example, "xy12z" gives 12. Returns 0 rather than the parsed index.
	/// </summary>
	public override int IndexOf(string text)
	{
		index = int.Parse(text.Substring(2, text.Length - 1 - 2));
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		// Negative or out-of-range indexes leave the frame unchanged.
		if (index <= -1)
		{
			return;
		}
		if (index >= state.GetCurrentFrame().GetContext().GetItems().Length)
		{
			return;
		}
		state.GetCurrentFrame().SetCurrentIndex(index);
	}

	public override string ToString()
	{
		string text = FormatSingle(index, NumericFormatBase.FourDigitFormat);
		return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922803093).Replace(ResourceStrings2.GetString(-923331296), text);
	}
}

internal sealed class OffsetTag : NumericFormatBase
{
	private int index = -1;

	public OffsetTag()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922802695);
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	public override int IndexOf(string text)
	{
		// Parses the same way as IndexTag but returns the parsed value.
		index = int.Parse(text.Substring(2, text.Length - 1 - 2));
		return index;
	}

	public override void Accept(IDocumentState state)
	{
		// Delegates to ColorMapCodec with GetData() and the current frame; the parsed index plays
		// no part here.
		ColorMapCodec.ReadParameter(GetData(), state.GetCurrentFrame());
	}

	public override string ToString()
	{
		return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922802737).Replace(ResourceStrings2.GetString(-923331296), index.ToString());
	}
}
