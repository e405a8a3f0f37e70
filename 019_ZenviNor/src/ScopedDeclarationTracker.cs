/*
 * Before normal processing, adds each ColorSource element to a list held by the top stack entry,
 * creating the list on first use.
 */
using System.Collections.Generic;

internal abstract class ScopedDeclarationTracker : CodecBase4
{
	internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
	{
		// A null state or a non-ColorSource element returns false without reaching base.
		if (state == null)
		{
			return false;
		}
		ColorSource colorSource = element as ColorSource;
		if (colorSource == null)
		{
			return false;
		}
		// With an empty stack nothing is collected, but base processing still runs.
		if (state.GetStack().Count > 0)
		{
			if (state.GetStack().Peek().emkw().awoc() == null)
			{
				state.GetStack().Peek().emkw()
					.awod(new List<ColorSource>());
			}
			state.GetStack().Peek().emkw()
				.awoc()
				.Add(colorSource);
		}
		return base.ProcessEntity(state, element);
	}
}
