/*
 * Splits a string into text elements, each a base code point followed by any nonspacing or
 * enclosing marks. GetEnumerator returns this, so all enumerations share one position. MoveNext
 * keeps a one-code-point lookahead in pendingCodePoint, with int.MinValue meaning none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;

internal sealed class TextElementEnumerator : IEnumerator<string>, IDisposable, IEnumerator, IEnumerable<string>, IEnumerable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly CodePointEnumerable codePoints;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly StringBuilder buffer = new StringBuilder();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int pendingCodePoint = int.MinValue;

	public TextElementEnumerator(string text)
	{
		codePoints = new CodePointEnumerable(text);
	}

	public bool MoveNext()
	{
		bool result = false;
		// The buffer is empty only before the first element, so this step fetches the first base,
		// and a leading mark becomes a base of its own. Example: e, U+0301, x yields e with its
		// mark, then x, then false.
		if (buffer.Length == 0)
		{
			result = codePoints.MoveNext();
			if (result)
			{
				pendingCodePoint = codePoints.Current;
			}
		}
		if (pendingCodePoint != int.MinValue)
		{
			result = true;
			buffer.Length = 0;
			CharAppender.AppendCodePoint(buffer, pendingCodePoint);
			pendingCodePoint = int.MinValue;
		}
		while (codePoints.MoveNext())
		{
			int current = codePoints.Current;
			if (!IsNonSpacingMark(current))
			{
				pendingCodePoint = current;
				break;
			}
			CharAppender.AppendCodePoint(buffer, current);
		}
		return result;
	}

	public void Reset()
	{
		codePoints.Reset();
		buffer.Length = 0;
		pendingCodePoint = int.MinValue;
	}

	public void Dispose()
	{
		codePoints.Dispose();
	}

	public string Current => buffer.ToString();

	object IEnumerator.Current => Current;

	public IEnumerator<string> GetEnumerator()
	{
		return this;
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	private static bool IsNonSpacingMark(int charCode)
	{
		// Code points above 0xFFFF go through the .NET category lookup; BMP code points use the
		// CharacterProperties table.
		if (charCode > 0xFFFF)
		{
			UnicodeCategory category = CharUnicodeInfo.GetUnicodeCategory(char.ConvertFromUtf32(charCode), 0);
			return category == UnicodeCategory.NonSpacingMark || category == UnicodeCategory.EnclosingMark;
		}
		return CharacterProperties.GetCharCategory((char)charCode) == CharCategory.NSM;
	}
}
