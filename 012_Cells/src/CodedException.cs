/*
 * Exception that carries an integer code and a long offset, both fixed in the constructor;
 * GetOffset hands the offset back boxed as an object.
 */
using System;
using System.Diagnostics;

internal sealed class CodedException : Exception
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int code;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private long offset;

	internal CodedException(int code, long offset)
	{
		this.code = code;
		this.offset = offset;
	}

	internal int GetCode()
	{
		return this.code;
	}

	internal object GetOffset()
	{
		return this.offset;
	}
}
