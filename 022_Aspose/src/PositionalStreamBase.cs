/*
 * Abstract stream base; subclasses supply the end test, reservation, seeking and advancing.
 * Dispose only calls Close.
 */
using System;

internal abstract partial class PositionalStreamBase : IDisposable
{
	public abstract bool AtEnd();

	public abstract void Reserve(long a_offset);

	public abstract long Seek2(long a_offset, int a_dir);

	public abstract void Advance(long a_size);

	protected PositionalStreamBase()
	{
	}

	public void Dispose()
	{
		Close();
	}
}
