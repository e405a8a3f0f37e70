/*
 * Splits a TextSource lazily into Paragraph segments at line breaks. Each enumeration gets a fresh
 * SegmentEnumerator that shares the source and ScanResult, and each MoveNext scans from its
 * position to the next break. A segment's text never includes the break, which is passed
 * separately as a TextSource of zero, one or two characters.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class SegmentCollection2 : IEnumerable<Paragraph>, IEnumerable
{
	private readonly TextSource source;

	private readonly ScanResult scanResult;

	public SegmentCollection2(TextSource d, ScanResult v)
	{
		this.source = d;
		this.scanResult = v;
	}

	public IEnumerator<Paragraph> GetEnumerator()
	{
		return new SegmentEnumerator(source, scanResult);
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	private sealed class SegmentEnumerator : IEnumerator<Paragraph>, IEnumerator, IDisposable
	{
		private readonly TextSource source;

		private readonly ScanResult scanResult;

		private int position;

		private Paragraph current;

		public SegmentEnumerator(TextSource d, ScanResult v)
		{
			this.source = d;
			this.scanResult = v;
		}

		public Paragraph Current
		{
			get
			{
				return current;
			}
		}

		private void SetCurrent(Paragraph value)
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
		/// Example: in "ab\r\ncd", the first call stops after the CR with index 3, giving text
		/// "ab", a break of length 2 and position 4. The second call gives "cd" with no break. The
		/// third returns false, so text ending in a break yields no empty final segment.
		/// </summary>
		public bool MoveNext()
		{
			SetCurrent(null);
			if (position >= source.v())
			{
				return false;
			}
			int index = position;
			bool hasBreak = false;
			bool isPair = false;
			for (; index < source.v() && !hasBreak; index++)
			{
				BreakKind kind;
				if (SegmentClassifier.d(source[index], out kind))
				{
					// A CR ends a segment only when LF follows it or when it is the last
					// character; a lone CR in mid-text stays inside the segment text.
					if (kind == BreakKind.CarriageReturn)
					{
						if (index + 1 < source.v())
						{
							BreakKind nextKind;
							if (SegmentClassifier.d(source[index + 1], out nextKind) && nextKind == BreakKind.LineFeed)
							{
								isPair = true;
								hasBreak = true;
							}
						}
						else
						{
							hasBreak = true;
						}
					}
					else if (kind == BreakKind.LineFeed)
					{
						hasBreak = true;
					}
				}
			}
			// The loop increments index once more after finding the break, so one is subtracted to
			// leave the break character out of the text.
			int length = index - position;
			if (hasBreak)
			{
				length--;
			}
			int breakLength = hasBreak ? (isPair ? 2 : 1) : 0;
			SetCurrent(new Paragraph(new TextSource(source, position, length), scanResult, new TextSource(source, position + length, breakLength)));
			position = index;
			if (isPair)
			{
				position++;
			}
			return true;
		}

		/// <summary>
		/// Only the position is rewound; Current keeps its last value until the next MoveNext.
		/// </summary>
		public void Reset()
		{
			position = 0;
		}
	}
}
