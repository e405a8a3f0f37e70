/*
 * Walks a string one Unicode code point at a time. A valid high/low surrogate pair is joined into
 * one value, and any other UTF-16 unit is returned as it is. The object is both the enumerable and
 * the enumerator, so every loop over one instance shares a single position, and only Reset or
 * SetText rewinds it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class CodePointEnumerator : IEnumerable<int>, IEnumerable, IEnumerator<int>, IEnumerator, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string text;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int position;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int current;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int tokenStart;

	/// <summary>
	/// A position of 0 counts as not started. So this throws before the first MoveNext, after
	/// Reset, and always for an empty string; past the end it keeps returning the last value.
	/// </summary>
	public int Current
	{
		get
		{
			if (position != 0)
			{
				return current;
			}
			throw new InvalidOperationException("Enumerator has not been started.");
		}
	}

	object IEnumerator.Current => Current;

	public CodePointEnumerator(string text)
	{
		position = 0;
		tokenStart = 0;
		this.text = text ?? string.Empty;
		current = 0;
	}

	public IEnumerator<int> GetEnumerator()
	{
		return this;
	}

	public bool MoveNext()
	{
		if (position >= text.Length)
		{
			return false;
		}
		char c = text[position];
		// Records the UTF-16 index where this code point begins. For "a" followed by a surrogate
		// pair, the second call sets this to 1 and moves position to 3, and CountCodePoints
		// returns 2.
		tokenStart = position;
		position++;
		if (CodePoints.IsHighSurrogate(c) && position < text.Length && CodePoints.IsLowSurrogate(text[position]))
		{
			current = CodePoints.ToCodePoint(c, text[position]);
			position++;
		}
		else
		{
			current = c;
		}
		return true;
	}

	public void Reset()
	{
		position = 0;
		tokenStart = 0;
	}

	public int GetTokenStart()
	{
		return tokenStart;
	}

	public void Dispose()
	{
	}

	public void SetText(string text)
	{
		this.text = ((text == null) ? string.Empty : text);
		Reset();
	}

	public static int CountCodePoints(string text)
	{
		int num = 0;
		CodePointEnumerator enumerator = new CodePointEnumerator(text);
		while (enumerator.MoveNext())
		{
			num++;
		}
		return num;
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
