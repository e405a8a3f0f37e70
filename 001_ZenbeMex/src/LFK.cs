/*
 * Wraps byte data or a stream by passing each constructor's arguments unchanged to the nCX base,
 * adding no members of its own.
 */
#pragma warning disable
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class LFK : nCX
{
	public LFK(byte[] data) : base(data)
	{
	}

	public LFK(System.IO.Stream stream) : base(stream)
	{
	}

	public LFK(System.IO.Stream stream, int size) : base(stream, size)
	{
	}

	public LFK(System.IO.Stream stream, int size, bool flag) : base(stream, size, flag)
	{
	}
}
