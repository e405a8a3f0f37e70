/*
 * Acts as a one-shot switch on a render state. ProcessEntity turns the state's enabled flag on,
 * and refuses a second time.
 */
using System;

internal sealed class ChainLinkFlagRule : CodecBase4
{
	internal override StyledElement CreateElement()
	{
		return new ColonSeparator();
	}

	internal override bool ReadEntity(IRenderState2 state, StyledElement element)
	{
		return true;
	}

	internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
	{
		if (state == null)
		{
			return false;
		}
		// A state that is already enabled is an error, so the flag can only go from off to on
		// once.
		if (state.GetEnabled())
		{
			throw new Exception(ResourceStrings2.GetString(-923393087));
		}
		state.SetEnabled(true);
		return true;
	}
}
