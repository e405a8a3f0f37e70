/*
 * Sign handler whose Apply always throws NotSupportedException, whatever the context.
 */
using System;

internal sealed class UnsupportedSignHandler : SingletonBase<UnsupportedSignHandler>, ISignHandler
{
	public void Apply(SigningContext context)
	{
		throw new NotSupportedException();
	}
}
