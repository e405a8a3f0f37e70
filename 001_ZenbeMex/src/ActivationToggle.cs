/*
 * Keeps one on/off flag that pairs reset blocks with placeholder blocks. A ResetLayoutAction turns
 * the flag on, but it applies itself and calls sink.bkcd only when the flag was off. A
 * PlaceholderBlock turns it off, but it completes itself and calls sink.bkcc only when the flag
 * was on.
 */
using System;

internal sealed class ActivationToggle
{
    private bool active;

    public ActivationToggle()
    {
    }

    public void ToggleState(BlockBase block, TokenSink sink)
    {
        ResetLayoutAction reset = block as ResetLayoutAction;
        if (reset == null)
        {
            PlaceholderBlock placeholder = block as PlaceholderBlock;
            if (placeholder != null)
            {
                if (active)
                {
                    placeholder.Complete();
                    sink.bkcc();
                }
                active = false;
                return;
            }
        }
        else
        {
            if (!active)
            {
                reset.Apply();
                sink.bkcd();
            }
            active = true;
            return;
        }
        // Blocks of any other type end here with an exception that includes the block's runtime
        // type name.
        throw new InvalidOperationException(StringTable2.Lookup(-2077003023) + block.GetType().Name + StringTable2.Lookup(-2076844885));
    }
}
