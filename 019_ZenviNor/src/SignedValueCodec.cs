/*
 * Abstract codec for TimedStyleBase entities. It reads a float weight whose sign doubles as a
 * marker for an extra mode byte. Before base processing, it registers the style in the style table
 * of the state's top stack entry.
 */
using System;
internal abstract class SignedValueCodec : CodecBase4
{
    internal override bool ReadEntity(IRenderState2 state, StyledElement entity)
    {
        if (state != null)
        {
            TimedStyleBase style = entity as TimedStyleBase;
            if (style == null)
            {
                return false;
            }
            if (state.GetHeader() != null)
            {
                try
                {
                    style.SetWeight(state.GetHeader().ReadSingle());
                    // For example, reading -2.5 makes it read a mode byte and store the weight as
                    // 2.5. Reading 2.5 sets mode 6 and reads no extra byte.
                    if (style.Weight() < 0f)
                    {
                        style.SetMode(state.GetHeader().ReadBytes(1)[0]);
                        style.SetWeight(-style.Weight());
                    }
                    else
                    {
                        style.SetMode(6);
                    }
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }
        throw new Exception(ResourceStrings2.GetString(-923393497));
    }

    internal override bool ProcessEntity(IRenderState2 state, StyledElement entity)
    {
        if (state != null)
        {
            TimedStyleBase style = entity as TimedStyleBase;
            if (style == null)
            {
                return false;
            }
            // On an empty stack the style is not registered, but base processing still runs.
            if (state.GetStack().Count > 0)
            {
                state.GetStack().Peek().GetStyleTable().GetItems().Add(style);
            }
            return base.ProcessEntity(state, style);
        }
        // A null state returns false here, while ReadEntity throws for it.
        return false;
    }
}
