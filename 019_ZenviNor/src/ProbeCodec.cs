/*
 * Reading always succeeds and consumes nothing. Processing validates the state and turns a
 * validation exception into false, but a null state throws instead.
 */
using System;

internal sealed class ProbeCodec : CodecBase4
{
    internal override StyledElement CreateElement()
    {
        return new TerminatorMarker();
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

        try
        {
            state.Validate();
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
}
