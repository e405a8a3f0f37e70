/*
 * Splits a text segment into runs of one writing direction, classifying each code point with
 * BidiClassifier as strong, weak, explicit or neutral. ReadRun extends a run until an explicit
 * character or a change of strong direction, and SplitRun trims explicit characters off the run's
 * ends. A right-to-left run is cut into same-category pieces, pushed on a stack and handed out
 * last to first by later MoveNext calls; weak pieces are marked left-to-right. Only the start text
 * and default direction feed the enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class TextRuns : IEnumerable<ShapeEnumerable>, IEnumerable
{
	private readonly CharSegment2 startText;
	private readonly CharSegment2 endText;
	private readonly ElementKind defaultDirection;
	private readonly List<ItemGroup4> runs = new List<ItemGroup4>();

	public TextRuns(CharSegment2 startText, ElementKind defaultDirection, CharSegment2 endText)
	{
		this.startText = startText;
		this.defaultDirection = defaultDirection;
		this.endText = endText;
	}

	public CharSegment2 GetStartText()
	{
		return this.startText;
	}

	public CharSegment2 GetEndText()
	{
		return this.endText;
	}

	public ElementKind GetDefaultDirection()
	{
		return this.defaultDirection;
	}

	/// <summary>
	/// Returns the list itself, so items added by callers stay in this object; enumeration does not
	/// read it.
	/// </summary>
	public List<ItemGroup4> GetRuns()
	{
		return this.runs;
	}

	public IEnumerator<ShapeEnumerable> GetEnumerator()
	{
		return new TextRuns.TextRunEnumerator(this);
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	private sealed class TextRunEnumerator : IEnumerator<ShapeEnumerable>, IDisposable, IEnumerator
	{
		private readonly CharSegment2 text;
		private readonly ElementKind defaultDirection;
		private readonly Stack<TextRuns.TextRunEnumerator.ScopeState> scopes = new Stack<TextRuns.TextRunEnumerator.ScopeState>();
		/// <summary>
		/// Pieces of a split right-to-left run still waiting; MoveNext empties this before reading
		/// more text.
		/// </summary>
		private readonly Stack<ShapeEnumerable> pendingRuns = new Stack<ShapeEnumerable>();
		/// <summary>
		/// Index in UTF-16 code units where the next run starts.
		/// </summary>
		private int position;
		private ShapeEnumerable current;

		public TextRunEnumerator(TextRuns owner)
		{
			this.text = owner.GetStartText();
			this.defaultDirection = owner.GetDefaultDirection();
			this.Reset();
		}

		public ShapeEnumerable Current
		{
			get
			{
				return this.current;
			}
		}

		private void SetCurrent(ShapeEnumerable value)
		{
			this.current = value;
		}

		object IEnumerator.Current
		{
			get
			{
				return this.Current;
			}
		}

		public void Dispose()
		{
		}

		/// <summary>
		/// Pending pieces are served first. A null from ReadRun ends enumeration: either the text
		/// has run out or the first code point could not be classified. A run with empty source,
		/// for example one made only of explicit characters, is skipped: position is stepped
		/// forward and reading continues.
		/// </summary>
		public bool MoveNext()
		{
			this.SetCurrent(null);
			if (this.pendingRuns.Count > 0)
			{
				this.SetCurrent(this.pendingRuns.Pop());
				return true;
			}
			if (this.position >= this.text.GetLength())
			{
				return false;
			}
			ShapeEnumerable run;
			while (true)
			{
				run = this.ReadRun(ref this.position);
				if (run == null)
				{
					return false;
				}
				if (run.GetSource().GetLength() != 0)
				{
					break;
				}
				this.position++;
			}
			this.SetCurrent(run);
			return true;
		}

		/// <summary>
		/// The constructor calls this too, so each enumerator starts at 0 with empty stacks.
		/// </summary>
		public void Reset()
		{
			this.position = 0;
			this.scopes.Clear();
			this.pendingRuns.Clear();
		}

		/// <summary>
		/// Classes not listed fall back to Neutral.
		/// </summary>
		private static BidiCategory GetCategory(BidiClass bidiClass)
		{
			switch (bidiClass)
			{
			case BidiClass.None:
				return BidiCategory.None;
			case BidiClass.LeftToRight:
			case BidiClass.RightToLeft:
			case BidiClass.ArabicLetter:
				return BidiCategory.Strong;
			case BidiClass.EuropeanNumber:
			case BidiClass.EuropeanSeparator:
			case BidiClass.EuropeanTerminator:
			case BidiClass.ArabicNumber:
			case BidiClass.CommonSeparator:
			case BidiClass.NonspacingMark:
			case BidiClass.BoundaryNeutral:
				return BidiCategory.Weak;
			case BidiClass.PopDirectionalFormat:
			case BidiClass.LeftToRightEmbedding:
			case BidiClass.LeftToRightOverride:
			case BidiClass.RightToLeftEmbedding:
			case BidiClass.RightToLeftOverride:
			case BidiClass.LeftToRightIsolate:
			case BidiClass.RightToLeftIsolate:
			case BidiClass.FirstStrongIsolate:
			case BidiClass.PopDirectionalIsolate:
				return BidiCategory.Explicit;
			case BidiClass.OtherNeutral:
			case BidiClass.ParagraphSeparator:
			case BidiClass.SegmentSeparator:
			case BidiClass.Whitespace:
				return BidiCategory.Neutral;
			}
			return BidiCategory.Neutral;
		}

		/// <summary>
		/// Builds one run from position and leaves position at its end. The first code point fixes
		/// the direction: a strong class gives its own, an explicit class the one it names, and any
		/// other class the default. Later code points join until an explicit one, a strong one
		/// after a non-strong start, or a strong one of the other direction.
		/// </summary>
		private ShapeEnumerable ReadRun(ref int position)
		{
			int length;
			int? codePoint = this.ReadCodePoint(position, out length);
			if (!codePoint.HasValue)
			{
				return null;
			}
			BidiClass bidiClass;
			if (!BidiClassifier.bofh(codePoint.Value, out bidiClass))
			{
				return null;
			}
			BidiCategory category = TextRuns.TextRunEnumerator.GetCategory(bidiClass);
			ElementKind direction;
			switch (category)
			{
			case BidiCategory.Strong:
				direction = this.GetStrongDirection(bidiClass);
				break;
			case BidiCategory.Weak:
				direction = this.defaultDirection;
				break;
			case BidiCategory.Explicit:
				direction = this.GetExplicitDirection(bidiClass);
				break;
			case BidiCategory.None:
			case BidiCategory.Neutral:
				direction = this.defaultDirection;
				break;
			default:
				direction = this.defaultDirection;
				break;
			}
			List<TextRuns.TextRunEnumerator.CharSpan> spans = new List<TextRuns.TextRunEnumerator.CharSpan>();
			TextRuns.TextRunEnumerator.CharSpan span = default(TextRuns.TextRunEnumerator.CharSpan);
			// ReadCodePoint gives length 1 or 2, so the byte cast holds it.
			span.SetLength((byte)length);
			span.SetKind(bidiClass);
			spans.Add(span);
			int start = position;
			position += length;
			codePoint = this.ReadCodePoint(position, out length);
			while (codePoint.HasValue)
			{
				BidiClass nextClass;
				if (BidiClassifier.bofh(codePoint.Value, out nextClass))
				{
					BidiCategory nextCategory = TextRuns.TextRunEnumerator.GetCategory(nextClass);
					if (nextCategory == BidiCategory.Explicit)
					{
						break;
					}
					if (nextCategory == BidiCategory.Strong)
					{
						if (category != BidiCategory.Strong)
						{
							break;
						}
						// Trailing non-strong spans go back to the next run: after a left-to-right
						// letter, a whitespace, digits, whitespace sequence followed by a
						// right-to-left letter is removed, so the run ends right after the letter.
						if (direction != this.GetStrongDirection(nextClass))
						{
							while (spans.Count > 0)
							{
								int lastIndex = spans.Count - 1;
								span = spans[lastIndex];
								if (TextRuns.TextRunEnumerator.GetCategory(span.GetKind()) == BidiCategory.Strong)
								{
									break;
								}
								position -= span.GetLength();
								spans.RemoveAt(lastIndex);
							}
							break;
						}
					}
				}
				span = default(TextRuns.TextRunEnumerator.CharSpan);
				span.SetLength((byte)length);
				span.SetKind(nextClass);
				spans.Add(span);
				position += length;
				codePoint = this.ReadCodePoint(position, out length);
			}
			int end = position;
			return this.SplitRun(spans, start, end, direction);
		}

		/// <summary>
		/// Trims explicit spans at both ends by moving start and end; if nothing is left, the empty
		/// run returned is one MoveNext skips. A left-to-right run is returned whole. Otherwise
		/// consecutive same-category spans form pieces that are pushed in order. Two right-to-left
		/// letters then two digits therefore come out digits first.
		/// </summary>
		private ShapeEnumerable SplitRun(List<TextRuns.TextRunEnumerator.CharSpan> spans, int start, int end, ElementKind direction)
		{
			int first = 0;
			while (first < spans.Count && TextRuns.TextRunEnumerator.GetCategory(spans[first].GetKind()) == BidiCategory.Explicit)
			{
				start += spans[first].GetLength();
				first++;
			}
			int last = spans.Count;
			while (last > 0 && TextRuns.TextRunEnumerator.GetCategory(spans[last - 1].GetKind()) == BidiCategory.Explicit)
			{
				end -= spans[last - 1].GetLength();
				last--;
			}
			if (first >= last)
			{
				return new ShapeEnumerable(new CharSegment2(string.Empty, 0, 0), direction);
			}
			if (direction == ElementKind.LeftToRight)
			{
				return new ShapeEnumerable(new CharSegment2(this.text, start, end - start), direction);
			}
			List<ShapeEnumerable> parts = new List<ShapeEnumerable>();
			int index = first;
			while (index < last)
			{
				int partEnd = start;
				BidiCategory category = TextRuns.TextRunEnumerator.GetCategory(spans[index].GetKind());
				partEnd += spans[index].GetLength();
				index++;
				while (index < last && TextRuns.TextRunEnumerator.GetCategory(spans[index].GetKind()) == category)
				{
					partEnd += spans[index].GetLength();
					index++;
				}
				parts.Add(new ShapeEnumerable(new CharSegment2(this.text, start, partEnd - start), (category == BidiCategory.Weak) ? ElementKind.LeftToRight : direction));
				start = partEnd;
			}
			foreach (ShapeEnumerable part in parts)
			{
				this.pendingRuns.Push(part);
			}
			return this.pendingRuns.Pop();
		}

		/// <summary>
		/// Returns null past the end. A valid surrogate pair is one code point of length 2, and a
		/// lone surrogate yields 0 with length 1 so the walk still advances.
		/// </summary>
		private int? ReadCodePoint(int position, out int length)
		{
			int? result = null;
			length = 0;
			if (position < this.text.GetLength())
			{
				char c = this.text[position];
				if (!char.IsHighSurrogate(c) && !char.IsLowSurrogate(c))
				{
					result = new int?((int)c);
					length = 1;
				}
				else if (position + 1 < this.text.GetLength() && char.IsHighSurrogate(c) && char.IsLowSurrogate(this.text[position + 1]))
				{
					char lowSurrogate = this.text[position + 1];
					result = new int?(char.ConvertToUtf32(c, lowSurrogate));
					length = 2;
				}
				else
				{
					result = new int?(0);
					length = 1;
				}
			}
			return result;
		}

		/// <summary>
		/// ArabicLetter counts as right-to-left; non-strong classes get the default.
		/// </summary>
		private ElementKind GetStrongDirection(BidiClass bidiClass)
		{
			if (bidiClass == BidiClass.LeftToRight)
			{
				return ElementKind.LeftToRight;
			}
			if (bidiClass == BidiClass.RightToLeft)
			{
				return ElementKind.RightToLeft;
			}
			if (bidiClass == BidiClass.ArabicLetter)
			{
				return ElementKind.RightToLeft;
			}
			return this.defaultDirection;
		}

		/// <summary>
		/// Pop and first-strong classes have no direction of their own, so they get the default.
		/// </summary>
		private ElementKind GetExplicitDirection(BidiClass bidiClass)
		{
			switch (bidiClass)
			{
			case BidiClass.LeftToRightEmbedding:
			case BidiClass.LeftToRightOverride:
			case BidiClass.LeftToRightIsolate:
				return ElementKind.LeftToRight;
			case BidiClass.RightToLeftEmbedding:
			case BidiClass.RightToLeftOverride:
			case BidiClass.RightToLeftIsolate:
				return ElementKind.RightToLeft;
			default:
				return this.defaultDirection;
			}
		}

		internal sealed class ScopeState
		{
			private int level;
			private ElementKind direction;

			public int GetLevel()
			{
				return this.level;
			}

			public void SetLevel(int value)
			{
				this.level = value;
			}

			public ElementKind GetDirection()
			{
				return this.direction;
			}

			public void SetDirection(ElementKind value)
			{
				this.direction = value;
			}
		}

		/// <summary>
		/// One code point's length in code units and its class, letting ReadRun rewind position and
		/// SplitRun measure pieces.
		/// </summary>
		internal struct CharSpan
		{
			private byte length;
			private BidiClass kind;

			public byte GetLength()
			{
				return this.length;
			}

			public void SetLength(byte value)
			{
				this.length = value;
			}

			public BidiClass GetKind()
			{
				return this.kind;
			}

			public void SetKind(BidiClass value)
			{
				this.kind = value;
			}
		}
	}
}
