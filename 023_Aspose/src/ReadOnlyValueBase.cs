/*
 * Read-only value: the NEiFd getter yields null when d is null, and the setter always throws
 * NotSupportedException.
 */
using System;

internal abstract class ReadOnlyValueBase : b2, BufferProvider
{
	protected ReadOnlyValueBase()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public BufferFactory3 NEiFd()
	{
		return this.d?.iry();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void NEiFd(BufferFactory3 value)
	{
		throw new NotSupportedException();
	}
}
