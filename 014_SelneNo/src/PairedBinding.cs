/*
 * Holds a PostScript context and an array value, fixed at construction. Both are required, and a
 * null for either raises ArgumentNullException.
 */
using System;

internal sealed class PairedBinding : ReadAheadStream
{
	private readonly PostScriptContext context;

	private readonly ArrayValue array;

	public PairedBinding(PostScriptContext context, ArrayValue array)
	{
		if (context == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312943733));
		}
		if (array == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312943624));
		}
		this.context = context;
		this.array = array;
	}
}
