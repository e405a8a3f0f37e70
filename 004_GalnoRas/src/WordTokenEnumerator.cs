/*
 * Splits text into clusters: each token is one base code point followed by the non-spacing or
 * enclosing marks right after it. The instance is its own enumerable, so it can be walked only
 * once unless Reset is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;

internal sealed class WordTokenEnumerator : IEnumerator<string>, IDisposable, IEnumerator, IEnumerable<string>, IEnumerable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly CodePointEnumerator source;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly StringBuilder token;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int pendingCodePoint = int.MinValue;

	public WordTokenEnumerator(string text)
	{
		this.source = new CodePointEnumerator(text);
		this.token = new StringBuilder();
	}

	public bool MoveNext()
	{
		bool result = false;
		// Only the first call, or the first call after Reset, finds the token empty and must read
		// the first code point itself.
		if (this.token.Length == 0)
		{
			result = this.source.MoveNext();
			if (result)
			{
				this.pendingCodePoint = this.source.Current;
			}
		}
		if (this.pendingCodePoint != int.MinValue)
		{
			result = true;
			this.token.Length = 0;
			CodePoints.AppendCodePoint(this.token, this.pendingCodePoint);
			this.pendingCodePoint = int.MinValue;
		}
		while (this.source.MoveNext())
		{
			int codePoint = this.source.Current;
			if (!WordTokenEnumerator.IsNonSpacingMark(codePoint))
			{
				this.pendingCodePoint = codePoint;
				break;
			}
			CodePoints.AppendCodePoint(this.token, codePoint);
		}
		return result;
	}

	public void Reset()
	{
		this.source.Reset();
		this.token.Length = 0;
		this.pendingCodePoint = int.MinValue;
	}

	public void Dispose()
	{
		this.source.Dispose();
	}

	object IEnumerator.Current
	{
		get
		{
			return Current;
		}
	}

	public string Current
	{
		get
		{
			return this.token.ToString();
		}
	}

	public IEnumerator<string> GetEnumerator()
	{
		return this;
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	private static bool IsNonSpacingMark(int codePoint)
	{
		// Code points above U+FFFF are turned into a surrogate pair for the .NET category lookup,
		// which also counts enclosing marks.
		if (codePoint > 0xFFFF)
		{
			UnicodeCategory category = CharUnicodeInfo.GetUnicodeCategory(char.ConvertFromUtf32(codePoint), 0);
			return category == UnicodeCategory.NonSpacingMark || category == UnicodeCategory.EnclosingMark;
		}
		return CharacterProperties.GetCategory((char)codePoint) == BidiClass.NonSpacingMark;
	}
}
