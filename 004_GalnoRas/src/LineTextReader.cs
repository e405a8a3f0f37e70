/*
 * Gives TextReader access to a series of lines supplied by a subclass. TryAdvance must either call
 * SetText with the next line and return true, or return false when no lines remain; otherwise
 * positions stays null. SetText appends Environment.NewLine to the line, and positions walks that
 * text's character indexes. Read, Peek and ReadLine load the next line whenever the current one is
 * used up.
 */
using System;
using System.Diagnostics;
using System.IO;

internal abstract class LineTextReader : TextReader
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string text;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IntRangeEnumerator positions;
	protected abstract bool TryAdvance();
	protected LineTextReader()
	{
		text = null;
		positions = null;
	}
	public override int Peek()
	{
		if (positions == null && !TryAdvance())
		{
			return -1;
		}
		int? current = positions.Current;
		// Before the first MoveNext, Current has no value, so the next character is at index 0;
		// after that it is one past the last character read.
		int index = ((!current.HasValue) ? 0 : current.Value + 1);
		if (index >= text.Length)
		{
			// Once the current line is used up, the position is dropped and Peek recurses to load
			// the next line.
			positions = null;
			return Peek();
		}
		return text[index];
	}
	public override int Read()
	{
		if (positions == null && !TryAdvance())
		{
			return -1;
		}
		if (!positions.MoveNext())
		{
			// Dropping the finished line makes the recursive call fetch the next one, or return -1
			// when none remain.
			positions = null;
			return Read();
		}
		string line = text;
		int? current = positions.Current;
		char value = line[current.Value];
		return value;
	}
	public override string ReadLine()
	{
		if (positions == null || !positions.MoveNext())
		{
			if (!TryAdvance())
			{
				return null;
			}
		}
		int? current = positions.Current;
		int start = ((!current.HasValue) ? 0 : (current = positions.Current).Value);
		// Drops the appended newline: for "ab" with a two-character newline, text is "ab\r\n", and
		// after reading 'a' the result is start 1, length 1, which is "b".
		int length = text.Length - start - Environment.NewLine.Length;
		positions = null;
		if (start != 0 || length != text.Length)
		{
			return text.Substring(start, length);
		}
		return text;
	}
	protected void SetText(string value)
	{
		text = value + Environment.NewLine;
		positions = new IntRangeEnumerator(0, text.Length - 1);
	}
}
