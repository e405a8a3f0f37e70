/*
 * Packs values from the top of a MarkedStack into an object array for a call.
 */
using System;

internal sealed class ArgumentPacker : DecoderState7
{
	private static Object[] PackArguments(MarkedStack stack, int count)
	{
        // A count of one pops a single value and returns it unwrapped; other counts go through
        // bquf.
        if (count == 1)
        {
            return new Object[] { stack.Pop() };
        }
        else
        {
            ObjectArrayList list = new ObjectArrayList(stack.bquf(count));
            Object[] packed = new ObjectArrayList[] { list };
            return packed;
        }
	}
}
