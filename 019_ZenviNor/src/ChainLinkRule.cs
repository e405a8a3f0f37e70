/*
 * Resets the body held by a render state. A missing state is an error, while a missing body only
 * makes ProcessEntity return false.
 */
using System;

internal sealed class ChainLinkRule : CodecBase4
{
	internal override StyledElement CreateElement()
	{
		return new ZSuffixTagProvider();
	}

	internal override bool ReadEntity(IRenderState2 state, StyledElement element)
	{
		return true;
	}

	internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
	{
		if (state == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923393497));
		}
		if (state.GetBody() == null)
		{
			return false;
		}
		// The body is fetched twice, so the null check only holds if GetBody returns the same
		// object both times.
		state.GetBody().Initialize();
		return true;
	}
}
