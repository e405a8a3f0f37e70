/*
 * Disposable reader that returns one character at a time as an int.
 */
using System;

internal interface CharSource : IDisposable
{
	int ReadChar();
}
