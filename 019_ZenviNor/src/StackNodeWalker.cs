/*
 * Handles a closing token. Reading lowers the state's width by one and reports false if that
 * throws. Processing pops the top node and files it by name when tagged, or into the root items
 * when the stack is then empty.
 */
using System;

internal sealed class StackNodeWalker : CodecBase4
{
	internal override StyledElement CreateElement()
	{
		return new CloseParenToken();
	}

	internal override bool ReadEntity(IRenderState2 state, StyledElement element)
	{
		if (state == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923393497));
		}

		try
		{
			state.SetWidth(state.GetWidth() - 1);
		}
		catch (Exception)
		{
			return false;
		}

		return true;
	}

	internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
	{
		if (!base.ProcessEntity(state, element))
		{
			return false;
		}

		if (state == null)
		{
			return false;
		}

		WhipNode node = state.GetStack().Pop();
		if (node.IsTaggedName())
		{
			state.GetNamedItems().Add(node.GetName(), node);
		}
		else if (state.GetStack().Count == 0)
		{
			state.GetRootItems().Add(node);
		}

		return true;
	}
}
