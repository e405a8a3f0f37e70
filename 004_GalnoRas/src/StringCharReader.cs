/*
 * Reads a string one character at a time, returning each char as an int and -1 after the last one.
 * Dispose does nothing because no resources are held.
 */
using System;
using System.Diagnostics;

internal sealed class StringCharReader : CharSource, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string text;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int position;

	public StringCharReader(string text)
	{
		this.text = text;
	}

	public void Dispose()
	{
	}

	public int ReadChar()
	{
		if (position >= text.Length)
		{
			return -1;
		}
		char result = text[position];
		position++;
		return result;
	}
}
