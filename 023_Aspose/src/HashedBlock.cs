/*
 * Returns a Token2 that is always marked valid, with Index set to what jgv().KziFd returns over
 * the whole d() array.
 */
using System;

internal sealed class HashedBlock : Oo
{
	public HashedBlock(ByteSource stream, int offsetK) : base(stream, offsetK, BlockFlags.Short, 0)
	{
	}
	protected override Token2 ComputeHash()
	{
		int len = jgv().KziFd(d(), 0, d().Length);
		return new Token2 { IsValid = true, Index = len };
	}

}
